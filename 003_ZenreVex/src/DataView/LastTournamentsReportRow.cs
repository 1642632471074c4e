namespace ZenreVex.DataView
{
    /// <summary>
    /// One row of the last tournaments report.
    /// </summary>
    public class LastTournamentsReportRow
    {
        public DataModel.TournamentType Type { get; set; }
    }
}
