/*
 * Pairs a charge object type with how many the level provides.
 */
using Assets.Scripts.Share;

namespace Assets.Scripts.Level
{
    public class ChargeCount
    {
        public GameObjectTypes ChargeType;

        public uint Count;
    }
}
