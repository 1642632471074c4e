namespace Common
{
    public static class IntExtensions
    {
        /// <summary>
        /// True when value lies between min and max, both included.
        /// </summary>
        public static bool IsInRange(this int value, int min, int max)
        {
            return value >= min && value <= max;
        }

        /// <summary>
        /// With group separators, for example 12345 gives "12,345".
        /// </summary>
        public static string ToStringWithComma(this int value)
        {
            return value.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
