/*
 * Shortens an int to millions or thousands with at most one decimal, in the invariant culture so
 * the decimal point is always a point.
 */
using System.Globalization;

namespace Common
{
    /// <summary>
    /// Short text of big numbers: 1500 -> 1.5K, 2000000 -> 2M.
    /// </summary>
    public static class BigNumberHelper
    {
        public static string GetFormatted(int value)
        {
            if (value >= 1000000 || value <= -1000000)
                return (value / 1000000d).ToString("0.#", CultureInfo.InvariantCulture) + "M";
            // 999999 lands here and rounds to "1000K", not "1M".
            if (value >= 1000 || value <= -1000)
                return (value / 1000d).ToString("0.#", CultureInfo.InvariantCulture) + "K";
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
