using ZenreVex.ParseAndProcess.Entities;

namespace ZenreVex.Import
{
    /// <summary>
    /// A tournament summary to save: its parsed data and the text as read from the file.
    /// </summary>
    public class TournamentSummarySaveData
    {
        public TournamentSummaryParseData ParseData { get; set; }

        public string SummaryText { get; set; }
    }
}
