using Microsoft.Practices.Prism.Events;
using ZenreVex.ParseAndProcess.Entities;

namespace ZenreVex.Import
{
    /// <summary>
    /// Published with the summary's data when the auto import has saved a new tournament summary.
    /// </summary>
    public class TournamentSummaryAutoImported : CompositePresentationEvent<TournamentSummaryParseData>
    {
    }
}
