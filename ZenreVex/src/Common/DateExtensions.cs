/*
 * Converts date strings to DateTime, formats dates relative to the current time, and packs dates
 * into a UInt16 day code. ToDateHash writes that code as (year − 2010) × 1000 plus the day of
 * year, and IncrementDays and ToDateTime read the same layout back.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace ZenreVex.Common
{
	public static class DateExtensions
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static DateTime ToDate(this String dateStr)
		{
			DateTime date;

			// The date-with-time pattern is tried first, then date only; if both fail, date is
			// left as DateTime.MinValue, which GetDaysString turns into null.
			if (DateTime.TryParseExact(dateStr, "dd/MM/yyyy HH:mm:ss", null, DateTimeStyles.None, out date))
				return date;

			DateTime.TryParseExact(dateStr, "dd/MM/yyyy", null, DateTimeStyles.None, out date);

			return date;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string ToShortDateBy1Year(this DateTime date)
		{
			// Dates 365 or more days old get the culture's short date; newer ones show only
			// day/month, e.g. "5/3" for 5 March.
			if ((DateTime.Now - date).TotalDays >= 365)
				return date.ToShortDateString();
			return String.Format("{0}/{1}", date.Day, date.Month);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static UInt16 ToDateHash(this DateTime datetime)
		{
			// Example: 1 Feb 2013 gives 3 × 1000 + 32 = 3032.
			return (UInt16)((datetime.Year - 2010) * 1000 + datetime.DayOfYear);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static UInt16 IncrementDays(this UInt16 date, UInt16 daysToincrement)
		{
			int day;

			// Reads the layout ToDateHash writes: year offset times 1000 plus the day of year.
			int year = date / 1000;

			day = date % 1000;
			day += daysToincrement;

			// Example: 3360 plus 10 days gives day 370, which becomes day 5 of the next year,
			// 4005.
			if (day > 365)
			{
				day -= 365;
				year++;
			}

			return (UInt16)(year * 1000 + day);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static DateTime ToDateTime(this UInt16 date)
		{
			// Example: 3032 gives 1 Jan 2013 plus 31 days, which is 1 Feb 2013.
			return new DateTime(2010 + date / 1000, 1, 1).AddDays(date % 1000 - 1);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetDaysString(this DateTime date)
		{
			if (date == DateTime.MinValue)
				return null;

			var diff = DateTime.Now - date;

			var days = diff.TotalDays;
			if (days < 1)
				return "today";
			if (days < 2)
				return "yesterday";
			// Below 90 days the day count is rounded, e.g. 45.6 gives "46 d. ago"; past that,
			// months are counted as 30 days, so 120 days gives "4 m. ago".
			if (days < 90)
				return Math.Round(days) + " d. ago";

			return Math.Round(diff.TotalDays / 30) + " m. ago";
		}
	}
}
