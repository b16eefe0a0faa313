using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Managers
{
    /// <summary>
    /// Moves between the game's scenes and keeps the information they share.
    /// </summary>
    public class ScenesChangeManager
    {
        private const string MainMenuSceneName = "MainMenuScene";
        private const string LevelMenuSceneName = "ChapterScene";
        private const string GameSceneName = "GameScene";
        private const string PurchaseSceneName = "PurchaseScene";
        private const string ToBeContinueSceneName = "ToBeContinueScene";

        private readonly LevelsManager levelsManager;

        private readonly SceneSharingInfo sceneSharingInfo = new SceneSharingInfo();

        public ScenesChangeManager(LevelsManager levelsManager)
        {
            this.levelsManager = levelsManager;
        }

        public SceneSharingInfo SceneSharingInfo
        {
            get { return sceneSharingInfo; }
        }

        public void FromAnywhereToLevelMenu()
        {
            Application.LoadLevel(LevelMenuSceneName);
        }

        public void FromAnywhereToPurchase()
        {
            Application.LoadLevel(PurchaseSceneName);
        }

        public void FromLevelMenuToMainMenu()
        {
            Application.LoadLevel(MainMenuSceneName);
        }

        /// <summary>
        /// The level menu's buttons pass true for fromLevelButton; nothing in the scripts says
        /// more about it, so it does not change what happens.
        /// </summary>
        public void FromLevelMenuToGame(Level level, bool fromLevelButton)
        {
            sceneSharingInfo.CurrentLevel = level;
            Application.LoadLevel(GameSceneName);
        }

        /// <summary>
        /// Plays the next level of the current chapter, or shows ToBeContinueScene after its last
        /// level.
        /// </summary>
        public void FromWinMenuToGameNextLevel()
        {
            Level current = sceneSharingInfo.CurrentLevel;
            Level next = levelsManager.GetLevels(current.Chapter)
                .FirstOrDefault(level => level.Index == current.Index + 1);
            if (next != null)
            {
                sceneSharingInfo.CurrentLevel = next;
                Application.LoadLevel(GameSceneName);
            }
            else
            {
                Application.LoadLevel(ToBeContinueSceneName);
            }
        }
    }
}
