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
    }
}
