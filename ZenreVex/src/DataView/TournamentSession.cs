using System;
using System.Collections.Generic;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Tournaments played at once or one after another without a pause longer than
    /// SessionsHelper.MaxInactiveIntervalInSession, with their hands in date order and their
    /// results.
    /// </summary>
    public class TournamentSession
    {
        public TournamentSession(List<long> tournamentsIds, List<ReportHandData> handDatas, TournamentSessionsSummary summary)
        {
            TournamentsIds = tournamentsIds;
            HandDatas = handDatas;
            Summary = summary;
        }

        public List<long> TournamentsIds { get; }

        public List<ReportHandData> HandDatas { get; }

        public DateTime DateStarts => HandDatas[0].Date;

        public DateTime DateEnds => HandDatas[HandDatas.Count - 1].Date;

        /// <summary>
        /// The session's length and the results of its tournaments.
        /// </summary>
        public TournamentSessionsSummary Summary { get; }
    }
}
