using Microsoft.Practices.Prism.Events;
using ZenreVex.ParseAndProcess.Entities;

namespace ZenreVex.Database
{
    /// <summary>
    /// Published with the summary when it has been applied to the players' statistics.
    /// </summary>
    public class TournamentSummaryProcessed : CompositePresentationEvent<TournamentSummaryParseData>
    {
    }
}
