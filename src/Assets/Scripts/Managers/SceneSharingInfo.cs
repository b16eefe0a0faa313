namespace Assets.Scripts.Managers
{
    /// <summary>
    /// What one scene hands to the next: the chosen chapter and the level being played.
    /// </summary>
    public class SceneSharingInfo
    {
        /// <summary>
        /// Nothing in the scripts starts testing-level mode, so this stays false.
        /// </summary>
        private bool testingLevelMode;

        public ChapterId Chapter { get; set; }

        public Level CurrentLevel { get; set; }

        public bool IsTestingLevelMode()
        {
            return testingLevelMode;
        }
    }
}
