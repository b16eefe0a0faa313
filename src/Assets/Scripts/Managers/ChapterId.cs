using DG.Tweening;
using Assets.Scripts.Level;
using Assets.Scripts.Level.Static;
using Assets.Scripts.Puzzle;
using Assets.Scripts.SelfEventSystem;
using Assets.Scripts.UI;
using Assets.Scripts.Utils;
using Assets.Scripts.UI.ActivePanels;
using Assets.Scripts.InAppPurchasing;
using Assets.Scripts.Localization;
using Assets.Scripts.LocalPuzzle;
using Assets.Scripts.Share;
using Assets.Scripts.SoundEffects;
using Lean.Touch;

namespace Assets.Scripts.Managers
{
    public enum ChapterId
    {
        Basic,
        Classic,
        Advance,
        Royal,
        Final,
        Extra,
        /// <summary>
        /// Day is pinned at 100, apart from the sequential chapters 0 to 5, so adding chapters
        /// before it leaves its value unchanged.
        /// </summary>
        Day = 100
    };
}
