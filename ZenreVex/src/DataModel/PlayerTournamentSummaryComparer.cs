/*
 * Orders tournament summaries by start date and breaks ties by tournament id; a null on either
 * side throws rather than being ordered.
 */
namespace ZenreVex.DataModel
{
    using System;
    using System.Collections.Generic;

    public class PlayerTournamentSummaryComparer : IComparer<PlayerTournamentSummary>
    {
        public int Compare(PlayerTournamentSummary x, PlayerTournamentSummary y)
        {
            if (ReferenceEquals(x, null))
            {
                throw new ArgumentNullException(nameof(x));
            }

            if (y == null)
            {
                throw new ArgumentNullException(nameof(y));
            }

            // When start dates are equal, the id decides, so summaries starting at the same moment
            // still get a fixed order.
            return x.DateStart == y.DateStart ? x.TournamentId.CompareTo(y.TournamentId) : x.DateStart.CompareTo(y.DateStart);
        }
    }
}
