/*
 * Builds a grid of level buttons for the current chapter, 4 columns by 5 rows. The panel height is
 * fixed at 1000 units and its width follows the screen's aspect ratio. For each slot it finds the
 * level with that index and picks the completed, locked or normal prefab. It then instantiates the
 * prefab through the injected instantiator, parents it to this panel, places it by
 * anchoredPosition and hands it the level and its index.
 */
using System;
using System.Linq;
using Assets.Scripts.Level.Extensions;
using Assets.Scripts.Managers;
using Assets.Scripts.Share;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Controllers
{
    class LevelButtonsPanel : MonoEventBehavior
    {
        [Inject] private readonly GameObjectInstantiator gameObjectCreator;
        [Inject] private readonly ScenesChangeManager scenesChangeManager;
        [Inject] private readonly LevelsManager levelsManager;

        public GameObject LevelButtonPrefab;
        public GameObject LevelButtonCompletedPrefab;
        public GameObject LevelButtonDisablePrefab;

        public void Start()
        {
            const int colCount = 4;
            const int rowCount = 5;
            // 1000 * Screen.width is integer math that is then divided by a float, so a 1920x1080
            // screen gives 1920000 / 1080f ≈ 1777.8.
            float panelWidth = 1000 * Screen.width / (Screen.height * 1f);
            const int panelHigh = 1000;
            const int buttonSize = 120;
            float gorizontalIndent = panelWidth - buttonSize*colCount;
            // The leftover width is split into colCount + 1 equal gaps, one before, one between
            // and one after the buttons. At 1777.8 wide that is (1777.8 - 480) / 5 ≈ 259.6.
            float gorizontalIndentBetwenButton = gorizontalIndent / (colCount + 1);
            float verticalIndentBetwenButton = (panelHigh - buttonSize * rowCount - gorizontalIndentBetwenButton* (rowCount - 1))/2;
            int index = 0;

            var levels = levelsManager.GetLevels(scenesChangeManager.SceneSharingInfo.Chapter);

            for (int row = 0; row < rowCount; row++)
            {
                // Each row starts with the first button's centre: one gap, plus half the
                // difference between 1000 and panelWidth, plus half a button. At 1777.8 wide this
                // is 259.6 - 388.9 + 60 ≈ -69.3, and each placed button then moves right by 379.6.
                float currentLeftIndent = gorizontalIndentBetwenButton + (1000 - panelWidth)/2 + buttonSize/2;

                for (int col = 0; col < colCount; col++)
                {
                    GameObject button = null;

                    // Slots are numbered row by row, so index 5 is row 1, column 1. If no level
                    // has that index, the slot gets no button.
                    var level = levels.FirstOrDefault(l => l.Index == index);
                    if (level != null)
                    {
                        // Completion is checked first, so a completed level shows the completed
                        // prefab even if it also counts as locked.
                        if (levelsManager.IsLevelComplited(level))
                        {
                            button = LevelButtonCompletedPrefab;
                        }
                        else
                        {
                            if (levelsManager.IsLevelLocked(level))
                            {
                               button = LevelButtonDisablePrefab;
                            }
                            else
                            {
                                button = LevelButtonPrefab;
                            }
                        }
                    }

                    if (button != null)
                    {
                        GameObject levelButton = gameObjectCreator.Instantiate(button);
                        
                        // The button must be parented before its anchoredPosition is set, so the
                        // position is taken relative to this panel.
                        levelButton.transform.parent = transform;

                        // The y value is negative: rows grow downward from the top by the running
                        // vertical offset plus half a button.
                        levelButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(currentLeftIndent, -verticalIndentBetwenButton - (buttonSize / 2));
                        levelButton.GetComponent<LevelButton>().LevelIndex = index;
                        levelButton.GetComponent<LevelButton>().Level = level;

                        // The x position only advances when a button was placed, so a missing
                        // level lets the next button in that row take its place.
                        currentLeftIndent += buttonSize + gorizontalIndentBetwenButton;
                    }

                    // The index still advances for empty slots, so numbering stays tied to grid
                    // position.
                    index++;
                }

                // Rows are spaced by one button plus the horizontal gap, so the vertical spacing
                // matches the horizontal spacing.
                verticalIndentBetwenButton += buttonSize + gorizontalIndentBetwenButton;
            }
        }
    }
}
