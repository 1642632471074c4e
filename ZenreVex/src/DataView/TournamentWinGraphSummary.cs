using System;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Summary shown beside a tournaments win graph; a default date means that end is unknown.
    /// </summary>
    public class TournamentWinGraphSummary
    {
        public DateTime DateStarts { get; set; }

        public DateTime DateEnds { get; set; }

        /// <summary>
        /// The results of the tournaments the graph shows.
        /// </summary>
        public DataModel.TournamentsWinData WinData { get; set; }
    }
}
