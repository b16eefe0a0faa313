using System.Linq;
using Assets.Scripts.Share;
using UnityEngine;

namespace Assets.Scripts.Managers
{
    /// <summary>
    /// Lists each chapter's levels and keeps which of them are completed in PlayerPrefs.
    /// </summary>
    public class LevelsManager
    {
        /// <summary>
        /// A chapter has levels only when its first level file exists; it then has
        /// Constants.LevelsCountInChapter of them.
        /// </summary>
        public Level[] GetLevels(ChapterId chapter)
        {
            if (Resources.Load(new Level(chapter, 0).Path) == null)
            {
                return new Level[0];
            }
            return Enumerable.Range(0, Constants.LevelsCountInChapter)
                .Select(index => new Level(chapter, index))
                .ToArray();
        }

        public bool IsLevelComplited(Level level)
        {
            return PlayerPrefs.GetInt(GetCompleteKey(level)) == 1;
        }

        public void SetLevelComplited(Level level)
        {
            PlayerPrefs.SetInt(GetCompleteKey(level), 1);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// The first level of a chapter is always open; any other stays locked until the one
        /// before it is completed.
        /// </summary>
        public bool IsLevelLocked(Level level)
        {
            return level.Index > 0 && !IsLevelComplited(new Level(level.Chapter, level.Index - 1));
        }

        /// <summary>
        /// For example "Complete_Basic_0" for the first level of Basic.
        /// </summary>
        private static string GetCompleteKey(Level level)
        {
            return Constants.CompleteString + level.Chapter + "_" + level.Index;
        }
    }
}
