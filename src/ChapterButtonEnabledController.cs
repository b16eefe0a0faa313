/*
 * Greys out a chapter button at startup unless at least 10 levels of PreviousChapterId are
 * completed: it counts completed levels among the first Constants.LevelsCountInChapter entries,
 * then disables the Button, swaps in DisabledSprite and greys the child named Text.
 */
using Assets.Scripts.Managers;
using Assets.Scripts.Share;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class ChapterButtonEnabledController : MonoEventBehavior
{
    public ChapterId PreviousChapterId;
    public Sprite DisabledSprite;

    [Inject]
    private readonly LevelsManager levelsManager;

    private void Start()
    {
        var levels = levelsManager.GetLevels(PreviousChapterId);
        var complitedLevelsCount = 0;

        // levels must hold at least Constants.LevelsCountInChapter entries, or the indexing fails.
        for (int i = 0; i < Constants.LevelsCountInChapter; i++)
        {
            complitedLevelsCount += levelsManager.IsLevelComplited(levels[i]) ? 1 : 0;
        }

        if (complitedLevelsCount < 10)
        {
            //disable button
            gameObject.GetComponent<Button>().enabled = false;
            gameObject.GetComponent<Image>().sprite = DisabledSprite;
            
            foreach (Transform childTransform in gameObject.transform)
            {
                if (childTransform.name == "Text")
                {
                    childTransform.gameObject.GetComponent<Text>().color = Color.grey;
                }
            }
        }
    }
}
