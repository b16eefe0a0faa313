using System.Linq;

namespace Assets.Scripts.RedDeadMode.Charges
{
    public static class InSetExtensions
    {
        /// <summary>
        /// True when the value equals one of the given values.
        /// </summary>
        public static bool InSet<T>(this T value, params T[] set)
        {
            return set.Contains(value);
        }
    }
}
