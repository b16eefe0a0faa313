/*
 * Chapter identifiers: Basic through Extra take 0 to 5, Day is fixed at 100, None at -1.
 */
using Assets.Scripts.Level;
using Assets.Scripts.SelfEventSystem;
using Assets.Scripts.Utils;
using Assets.Scripts.Share;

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
        Day = 100,
        None = -1
    };
}
