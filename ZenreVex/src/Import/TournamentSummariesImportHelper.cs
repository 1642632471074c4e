using System.Collections.Generic;
using System.Threading;
using Common;
using ZenreVex.Database;
using ZenreVex.Import.Helpers;

namespace ZenreVex.Import
{
    /// <summary>
    /// Builds stored tournament summaries into the players' statistics, one at a time, and saves
    /// the statistics changed.
    /// </summary>
    public static class TournamentSummariesImportHelper
    {
        /// <summary>
        /// Stops between two summaries when cancelled; the summaries built so far stay built.
        /// </summary>
        public static void ImportSummaries(IEnumerable<UnbuiltTournamentSummary> summaries, CancellationToken cancellationToken, BuildStatsWorkerObserver observer)
        {
            var psdCache = Workflow.GetOrThrow<PsdCache>();
            var summariesProvider = Workflow.GetOrThrow<UnbuiltTournamentSummariesProvider>();
            var buildHelper = new TournamentSummaryBuildHelper(psdCache, Workflow.GetOrThrow<TournamentInfoRepository>());

            DatabaseService.IsPlayersPdiConsistent = false;
            foreach (var summary in summaries)
            {
                if (cancellationToken.IsCancellationRequested)
                    break;

                buildHelper.BuildTournamentSummaryOrCatch(summary.Data);
                summariesProvider.MarkBuilt(summary);
                Workflow.EventAggregator.GetEvent<TournamentSummaryProcessed>().Publish(summary.Data);
                observer.TournamentSummariesBuilt++;
            }

            observer.OnPreviewSavePlayersCache();
            psdCache.Save();
            observer.OnPlayersCacheSaved();
            DatabaseService.IsPlayersPdiConsistent = true;
        }
    }
}
