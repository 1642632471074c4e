using System;

namespace Common
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Midnight of the first day of the week that holds date, the week starting on startOfWeek.
        /// </summary>
        public static DateTime StartOfWeek(this DateTime date, DayOfWeek startOfWeek)
        {
            int diff = (7 + (date.DayOfWeek - startOfWeek)) % 7;
            return date.Date.AddDays(-diff);
        }
    }
}
