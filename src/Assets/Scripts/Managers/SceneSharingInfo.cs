namespace Assets.Scripts.Managers
{
    /// <summary>
    /// What one scene hands to the next: the chosen chapter and the level being played.
    /// </summary>
    public class SceneSharingInfo
    {
        public ChapterId Chapter { get; set; }

        public Level CurrentLevel { get; set; }

        /// <summary>
        /// Nothing in the scripts starts testing-level mode.
        /// </summary>
        public bool IsTestingLevelMode()
        {
            return false;
        }
    }
}
