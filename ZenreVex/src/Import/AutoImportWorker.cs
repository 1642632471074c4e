using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Import.AutoImport;

namespace ZenreVex.Import
{
    /// <summary>
    /// Imports what is written into the auto-import folders: every few seconds the files changed
    /// since they were imported are imported, summaries after hands, their statistics built and
    /// each new hand and summary published as auto-imported. It waits while a manual import runs.
    /// </summary>
    public class AutoImportWorker
    {
        private static readonly TimeSpan ScanInterval = TimeSpan.FromSeconds(2);

        private CancellationTokenSource cancellation;

        private ISideTrackerDbService sideTracker;

        private int lastSideHandId;

        public static bool IsStarted { get; private set; }

        public void Start()
        {
            cancellation = new CancellationTokenSource();
            var token = cancellation.Token;
            IsStarted = true;

            Task.Run(async () =>
            {
                while (!token.IsCancellationRequested)
                {
                    if (!Workflow.Get<ImportStateProvider>().IsManualImportRunning)
                    {
                        try
                        {
                            ImportChangedFiles(token);
                        }
                        catch (Exception e)
                        {
                            LogSessions.AutoImport.LogException("in AutoImportWorker", e);
                        }
                    }

                    await Task.Delay(ScanInterval, token).ContinueWith(x => { });
                }
            });
        }

        public void Stop()
        {
            IsStarted = false;
            cancellation?.Cancel();
        }

        /// <summary>
        /// One pass over the folders and the second tracker's database.
        /// </summary>
        private void ImportChangedFiles(CancellationToken cancellationToken)
        {
            var files = ConfigAutoImport.I.AutoImportFolders.Where(Directory.Exists).SelectMany(HandsFromFilesProvider.GetHhFiles)
                .OrderBy(x => x, new AutoImportFilesSorter()).ToList();
            var importObserver = new LightImportObserver();
            var imported = files.Count == 0 ? 0 : ImportHelper.ImportLightFromFiles(files, cancellationToken, importObserver, DateTime.MinValue);
            if (ConfigAutoImport.I.EnableImportFromSideTracker)
            {
                // The second tracker's hands stored after the last one taken from it, from its first
                // hand when it is another. The hands are read one by one in order, so the last id
                // set is the last hand read.
                var service = ConfigAutoImport.I.SideTrackerService;
                if (service != sideTracker)
                {
                    sideTracker = service;
                    lastSideHandId = 0;
                }

                imported += ImportHelper.ImportLightFromHh(sideTracker.GetHandsAfter(lastSideHandId).Select(x =>
                {
                    lastSideHandId = x.HandId;
                    return x.Hh;
                }), cancellationToken, importObserver, DateTime.MinValue);
            }

            if (imported == 0 && importObserver.TournamentSummariesImportedCount == 0)
                return;

            var hands = Workflow.Get<IUnbuiltHandsProvider>().GetUnbuiltHands().ToList();
            var summaries = Workflow.Get<UnbuiltTournamentSummariesProvider>().GetUnbuiltSummaries().ToList();
            using (var observer = new BuildStatsWorkerObserver())
            {
                ImportHelper.BuildStats(hands, cancellationToken, observer);
                TournamentSummariesImportHelper.ImportSummaries(summaries, cancellationToken, observer);
            }

            hands.ForEach(Workflow.EventAggregator.GetEvent<HandAutoImported>().Publish);
            summaries.ForEach(x => Workflow.EventAggregator.GetEvent<TournamentSummaryAutoImported>().Publish(x.Data));
        }
    }
}
