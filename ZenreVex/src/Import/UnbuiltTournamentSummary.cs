using ZenreVex.ParseAndProcess.Entities;

namespace ZenreVex.Import
{
    /// <summary>
    /// A stored tournament summary not built yet: its row id and what it parses to.
    /// </summary>
    public class UnbuiltTournamentSummary
    {
        public int SummaryId;
        public TournamentSummaryParseData Data;
    }
}
