/*
 * Holds a start and end time and answers membership and overlap questions, treating both ends as
 * inclusive.
 */
using System;
using System.Linq;

namespace Common
{
    public partial class DateRange
    {
        public DateTime StartDate;
        public DateTime EndDate;

        public DateRange()
        {
        }

        public DateRange(DateTime startDate, DateTime endDate)
        {
            StartDate = startDate;
            EndDate = endDate;
        }

        public TimeSpan TimeSpan
        {
            // Negative when EndDate precedes StartDate.
            get { return EndDate - StartDate; }
        }

        public bool Contains(DateTime date)
        {
            // Inclusive at both ends: for 1–5 March, both 1 March and 5 March return true.
            return StartDate <= date && date <= EndDate;
        }

        public bool Intersects(DateRange other)
        {
            // Checking each endpoint in both directions covers partial overlap, containment either
            // way and ranges that only touch at one instant, such as 1–5 and 5–9 March.
            if (
                Contains(other.StartDate) ||
                other.Contains(StartDate) ||
                other.Contains(EndDate) ||
                Contains(other.EndDate)
               )
                return true;

            return false;
        }

        public bool Intersects(DateTime dateStart, DateTime dateEnd)
        {
            return Intersects(new DateRange(dateStart, dateEnd));
        }
    }

}
