/*
 * Sorts GameObjectTypes values into families (walls, blue mirrors, pink mirrors and explosive
 * charges), so callers can test a type's family with one call instead of repeating these lists.
 */
using Assets.Scripts.RedDeadMode.Charges;

namespace Assets.Scripts.Share
{
    internal static class GameObjectTypesExtensions
    {
        public static bool IsWall(this GameObjectTypes got)
        {
            // SotyStone and LightningWall count as walls here, alongside the shaped wall pieces.
            return got == GameObjectTypes.Wall
                || got == GameObjectTypes.WallRound
                || got == GameObjectTypes.WallAngle
                || got == GameObjectTypes.WallRoundOut
                || got == GameObjectTypes.WallAngleOut
                || got == GameObjectTypes.WallBox
                || got == GameObjectTypes.SotyStone
                || got == GameObjectTypes.LightningWall;
        }

        public static bool IsBlueMirror(this GameObjectTypes got)
        {
            // Only the plain Mirror family is listed here. Pink variants are tested separately by
            // IsPinkMirror, and no value appears in both lists.
            return got == GameObjectTypes.Mirror
                || got == GameObjectTypes.MirrorRoundOut
                || got == GameObjectTypes.MirrorRound3Out
                || got == GameObjectTypes.MirrorRound3
                || got == GameObjectTypes.MirrorRound
                || got == GameObjectTypes.MirrorAngleOut
                || got == GameObjectTypes.MirrorAngle;
        }

        public static bool IsPinkMirror(this GameObjectTypes got)
        {
            return got == GameObjectTypes.PinkMirrorRound
                || got == GameObjectTypes.PinkMirrorAngle
                || got == GameObjectTypes.PinkMirror
                || got == GameObjectTypes.PinkMirrorRoundOut
                || got == GameObjectTypes.PinkMirrorAngleOut
                || got == GameObjectTypes.PinkMirrorRound3Out
                || got == GameObjectTypes.PinkMirrorRound3;
        }

        public static bool IsExplodeCharge(this GameObjectTypes got)
        {
            // True only for BombCharge and CollapsarCharge, tested through the InSet helper.
            return got.InSet(
                GameObjectTypes.BombCharge,
                GameObjectTypes.CollapsarCharge);
        }
    }
}
