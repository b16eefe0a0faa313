/*
 * Shared constants: store page addresses, a count of 20 levels per chapter, and string prefixes
 * named for loss counts and completion.
 */
namespace Assets.Scripts.Share
{
    static class Constants
    {
        #region Fields

        public const string GooglePlayAddress = "https://play.google.com/store/apps/details?id=com.MiteZo.marsattack1";
        public const string AppStoreAddress = "";

        public const int LevelsCountInChapter = 20;

        public const string LossCountString = "LossCount_";
        public const string CompleteString = "Complete_";

        #endregion
    }
}
