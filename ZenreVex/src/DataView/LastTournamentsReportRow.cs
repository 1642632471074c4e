namespace ZenreVex.DataView
{
    /// <summary>
    /// One row of the last tournaments report.
    /// </summary>
    public class LastTournamentsReportRow
    {
        public DataModel.TournamentType Type { get; set; }

        public long TournamentId { get; set; }

        public System.DateTime DateStart { get; set; }

        /// <summary>
        /// Finishing place; 0 while unknown.
        /// </summary>
        public int Place { get; set; }

        public DataModel.TournamentsWinData WinningsData { get; set; }
    }
}
