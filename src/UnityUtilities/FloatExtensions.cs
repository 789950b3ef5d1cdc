using UnityEngine;

namespace UnityUtilities
{
    public static class FloatExtensions
    {
        /// <summary>
        /// True when value is greater than other by more than float rounding.
        /// </summary>
        public static bool GreaterThan(this float value, float other)
        {
            return value > other && !Mathf.Approximately(value, other);
        }
    }
}
