/*
 * Describes a report period as mode flags plus counts and explicit dates, serialized with
 * protobuf-net, and turns it into a concrete DateRange relative to the local clock. GetDateRange
 * checks the flags in a fixed order and builds the range for the first one set. Hits and
 * Intersects both go through it and treat a missing range as matching every date. Equals compares
 * every stored field, so two instances with the same active mode but different unused counts or
 * dates are not equal.
 */
using System;
using Common;
using ProtoBuf;

namespace ZenreVex.DataView
{
    [ProtoContract]
    public class ReportDateRange : IEquatable<ReportDateRange>
    {
        private bool allTime;
        private bool today;
        private bool yesterday;
        private bool thisWeek;
        private bool lastWeek;
        private bool thisMonth;
        private bool lastMonth;
        private bool thisYear;
		private bool lastYear;
		private bool isLastHoursSelected;
		private bool isLastDaysSelected;
		private bool isSpecificDatesSelected;
		/// <summary>
		/// The counts and dates below are read by GetDateRange only when it reaches their matching
		/// Is...Selected flag; otherwise they are still stored and serialized but ignored.
		/// </summary>
		private int lastHoursCount;
		private int lastDaysCount;
		private DateTime dateStarts;
		private DateTime dateEnds;

		/// <summary>
		/// The ProtoMember numbers are the wire tags; renumbering them makes previously serialized
		/// values load into the wrong properties.
		/// </summary>
		[ProtoMember(1)] 
        public bool AllTime
        { 
            get => allTime; 
            set => allTime = value;
        }

        [ProtoMember(2)]
        public bool Today
        { 
            get => today; 
            set => today = value;
        }

        [ProtoMember(3)]
        public bool Yesterday
        { 
            get => yesterday;
            set => yesterday = value;
        }

        [ProtoMember(4)]
        public bool ThisWeek
        { 
            get => thisWeek;
            set => thisWeek = value;
        }

        [ProtoMember(5)]
        public bool LastWeek
        { 
            get => lastWeek;
            set => lastWeek = value;
        }

        [ProtoMember(6)]
        public bool ThisMonth
        { 
            get => thisMonth;
            set => thisMonth = value;
        }

        [ProtoMember(7)]
        public bool LastMonth
        { 
            get => lastMonth;
            set => lastMonth = value;
        }

        [ProtoMember(8)]
        public bool ThisYear
        { 
            get => thisYear;
            set => thisYear = value;
        }

        [ProtoMember(9)]
        public bool LastYear
        { 
            get => lastYear;
            set => lastYear = value;
        }

        [ProtoMember(10)]
        public bool IsLastHoursSelected
        { 
            get => isLastHoursSelected;
            set => isLastHoursSelected = value;
        }

        [ProtoMember(11)]
        public bool IsLastDaysSelected
        { 
            get => isLastDaysSelected;
            set => isLastDaysSelected = value;
        }

        [ProtoMember(12)]
        public bool IsSpecificDatesSelected
        { 
            get => isSpecificDatesSelected;
            set => isSpecificDatesSelected = value;
        }

        [ProtoMember(13)]
        public int LastHoursCount
        { 
            get => lastHoursCount;
            set => lastHoursCount = value;
        }

        [ProtoMember(14)]
        public int LastDaysCount
        { 
            get => lastDaysCount;
            set => lastDaysCount = value;
        }

        [ProtoMember(15)]
        public DateTime DateStarts
        { 
            get => dateStarts;
            set => dateStarts = value;
        }

        [ProtoMember(16)]
        public DateTime DateEnds
        { 
            get => dateEnds;
            set => dateEnds = value;
        }

        /// <summary>
        /// A report with no mode selected accepts every date, because a null range makes the result
        /// true.
        /// </summary>
        public bool Hits(DateTime date)
        {
            DateRange dateRange = GetDateRange();

            return dateRange?.Contains(date) ?? true;
        }

	    /// <summary>
	    /// Checks if date range intersects with given date range [dateStart, dateEnd]
	    /// </summary>
	    public bool Intersects(DateTime dateStart, DateTime dateEnd)
	    {
		    DateRange dr = GetDateRange();
		    
		    if (dr == null)
			    return true;

			if (dr.Contains(dateStart))
				return true;

			// A span that starts before the range and ends after it encloses it.
		    return dr.Contains(dateEnd) || (dateStart <= dr.StartDate && dateEnd >= dr.EndDate);
		}

        /// <summary>
        /// Flags are tested in the order below, not in tag order, so the earliest set flag wins:
        /// Today beats everything, and AllTime is used only when no other flag is set. Returns null
        /// when no flag is set.
        /// </summary>
        public DateRange GetDateRange()
        {
            // Reading the clock once makes every open-ended range end at the same instant.
            DateTime now = DateTime.Now;

			if (Today)
                return new DateRange(DateTime.Today, now);

            if (Yesterday)
            {
                // Runs from midnight yesterday to midnight today, so no part of the current day is
                // included.
                DateTime date = DateTime.Today;
                return new DateRange(date.AddDays(-1), DateTime.Today);
            }

            if (ThisWeek)
            {
                // Starts at the Monday of the current week as given by StartOfWeek, and ends now.
                DateTime date = now.StartOfWeek(DayOfWeek.Monday);
                return new DateRange(date, now);
            }

            if (LastWeek)
            {
                // A rolling seven-day window ending now, independent of the weekday.
                DateTime date = now.AddDays(-7);
                return new DateRange(date, now);
            }

            if (ThisMonth)
            {
                DateTime date = new DateTime(now.Year, now.Month, 1);
                return new DateRange(date, now);
            }

            if (LastMonth)
            {
                // Also rolling: one month back from now. AddMonths clamps the day, so starting
                // from the 31st it lands on the last day of a shorter previous month.
                DateTime date = now.AddMonths(-1);
                return new DateRange(date, now);
            }

            if (ThisYear)
            {
                DateTime date = new DateTime(now.Year, 1, 1);
                return new DateRange(date, now);
            }

            if (LastYear)
            {
                DateTime date = now.AddYears(-1);
                return new DateRange(date, now);
            }

            if (IsLastHoursSelected)
            {
                // With LastHoursCount 6 and now at 15:00, the range is 09:00 to 15:00; a count of
                // zero gives an empty span at now.
                return new DateRange(now.AddHours(-LastHoursCount), now);
            }

            if (IsLastDaysSelected)
            {
                return new DateRange(now.AddDays(-LastDaysCount), now);
            }

	        if (IsSpecificDatesSelected)
	        {
		        // An end exactly at midnight (seconds are not checked) is read as a whole day:
		        // 00:00 of day N becomes 00:00 of day N+1, so all of day N is included. Any other
		        // end time is used as given.
		        if (DateEnds.Hour == 0 && DateEnds.Minute == 0)//Ignore hours and minutes
		        {
			        return new DateRange(DateStarts, DateEnds.AddDays(1));
		        }

				return new DateRange(DateStarts, DateEnds);
	        }

            if (AllTime)
            {
                return new DateRange(DateTime.MinValue, DateTime.MaxValue);
            }

            return null;
        }

        #region IEquatable<ReportDateRange>

        /// <summary>
        /// Compares all sixteen serialized values one by one; counts and dates are compared even
        /// when the flag that uses them is off.
        /// </summary>
        public bool Equals(ReportDateRange other)
        {
            return AllTime == other.AllTime &&
                   Today == other.Today &&
                   Yesterday == other.Yesterday &&
                   ThisWeek == other.ThisWeek &&
                   LastWeek == other.LastWeek &&
                   ThisMonth == other.ThisMonth &&
                   LastMonth == other.LastMonth &&
                   ThisYear == other.ThisYear &&
                   LastYear == other.LastYear &&
                   IsLastHoursSelected == other.IsLastHoursSelected &&
                   IsLastDaysSelected == other.IsLastDaysSelected &&
                   IsSpecificDatesSelected == other.IsSpecificDatesSelected &&
                   LastHoursCount == other.LastHoursCount &&
                   LastDaysCount == other.LastDaysCount &&
                   DateStarts == other.DateStarts &&
                   DateEnds == other.DateEnds;
        }

        #endregion
    }
}
