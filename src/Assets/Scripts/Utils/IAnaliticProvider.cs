/*
 * Analytics sink contract: log a categorized event with a numeric value, a screen view, or a named
 * timing interval.
 */
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public interface IAnaliticProvider
    {
        #region Public methods

        void LogEvent(string category, string action, string label, long value);

        void LogScreen(string screen);

        void LogTiming(string timingCategory, long timingInterval, string timingName,
            string timingLabel);

        #endregion
    }
}
