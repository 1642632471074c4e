using System;
using System.Collections.Generic;
using System.Threading;
using Common;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    /// <summary>
    /// Runs a manual light import or statistics build on the calling thread and reports it to the
    /// observer; a light import's observer is told of the end by LightManualImportHelper.Dispose.
    /// </summary>
    public static class ImportHelper
    {
        /// <summary>
        /// The app user id saved with manually imported hands and summaries.
        /// </summary>
        public const int ManualImportAppUserId = 0;

        public static int ImportLightFromFiles(IEnumerable<string> files, CancellationToken cancellationToken, LightImportObserver observer, DateTime minDatePlayed)
        {
            using (var helper = new LightManualImportHelper(observer, minDatePlayed, ManualImportAppUserId, cancellationToken))
            {
                return helper.ImportFromFiles(files);
            }
        }

        public static int ImportLightFromHh(IEnumerable<string> handHistories, CancellationToken cancellationToken, LightImportObserver observer, DateTime minDatePlayed)
        {
            using (var helper = new LightManualImportHelper(observer, minDatePlayed, ManualImportAppUserId, cancellationToken))
            {
                return helper.ImportFromHandHistory(handHistories);
            }
        }

        /// <summary>
        /// Builds the statistics of the hands one by one until cancelled; a hand that fails is
        /// told to the observer and skipped. The statistics built so far are saved and their
        /// hands marked built also when cancelled.
        /// </summary>
        public static void BuildStats(IEnumerable<Hand> hands, CancellationToken cancellationToken, BuildStatsWorkerObserver observer)
        {
            var helper = new BuildStatsHelper(Workflow.GetOrThrow<PsdCache>(), new BuildStatsDataHelper(), Workflow.GetOrThrow<PreparedFiltersRepository>(),
                Workflow.GetOrThrow<PlayersBaseStatsRepository>(), Workflow.GetOrThrow<TournamentInfoRepository>(), Workflow.GetOrThrow<ProcessedSummariesProvider>());

            observer.OnStarted();
            DatabaseService.IsPlayersPdiConsistent = false;

            var handledIds = new List<int>();
            foreach (var hand in hands)
            {
                if (cancellationToken.IsCancellationRequested)
                    break;

                try
                {
                    helper.HandleHand(hand);
                    handledIds.Add(hand.IdInDatabase);
                }
                catch (HandHandlingException)
                {
                    observer.OnErrorInHand(hand);
                }

                observer.OnItemHandled(hand);
            }

            if (cancellationToken.IsCancellationRequested)
                observer.OnPreviewStopped();

            observer.OnPreviewSavePlayersCache();
            helper.PsdCache.Save();
            observer.OnPlayersCacheSaved();
            Workflow.GetOrThrow<IUnbuiltHandsProvider>().MarkHandsBuilt(handledIds);
            helper.SaveProgress();
            DatabaseService.IsPlayersPdiConsistent = true;

            if (cancellationToken.IsCancellationRequested)
                observer.OnStopped();
            else
                observer.OnCompleted();
        }
    }
}
