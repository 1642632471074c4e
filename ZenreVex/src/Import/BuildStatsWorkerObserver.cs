using System;
using System.Threading;
using Common;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    /// <summary>
    /// Counts what a manual statistics build does with each hand and tournament summary, and gives
    /// the progress view its progress, measured in hands. One observer may be started again for
    /// the summaries after the hands; its counts and elapsed time go on from where they were.
    /// </summary>
    public class BuildStatsWorkerObserver : WorkerProgressObserver, IBuildStatsWorkerObserver, IDisposable
    {
        private int handsProcessedCount;
        private int errorsCount;
        private bool isCompleted;

        /// <summary>
        /// Raised, on the building thread, when the first hand has been handled.
        /// </summary>
        public event Action FirstItemHandled;

        public int HandsCountToImport { get; set; }

        public override int HandsProcessedCount => handsProcessedCount;

        public int TournamentSummariesBuilt { get; set; }

        public override double ProgressPercents
        {
            get
            {
                if (HandsCountToImport <= 0)
                    return isCompleted ? 100 : 0;

                return Math.Min(100, HandsProcessedCount * 100.0 / HandsCountToImport);
            }
        }

        public override string ProgressDetails =>
            $"{HandsProcessedCount}{(HandsCountToImport > 0 ? "/" + HandsCountToImport : null)} {Properties.MainWindow.Hands}, {Speed.Rounded()} {Properties.MainWindow.HandsPerSecond}";

        public void OnPreviewStarted()
        {
            isCompleted = false;
        }

        public void OnItemHandled(Hand item)
        {
            if (Interlocked.Increment(ref handsProcessedCount) == 1)
                FirstItemHandled?.Invoke();
        }

        public void OnErrorInHand(Hand hand)
        {
            Interlocked.Increment(ref errorsCount);
        }

        public void OnPreviewSavePlayersCache()
        {
            PerformingProgresslessOperation = true;
        }

        public void OnPlayersCacheSaved()
        {
            PerformingProgresslessOperation = false;
        }

        public void OnPreviewStopped()
        {
            LogSessions.Import.LogMessage("Statistics building stopping: " + ProgressDetails);
        }

        public void OnStopped()
        {
            clock.Stop();
            LogSessions.Import.LogMessage("Statistics building stopped: " + ProgressDetails + ", hands failed: " + errorsCount);
            RaiseStopped();
        }

        public void OnCompleted()
        {
            clock.Stop();
            isCompleted = true;
            LogSessions.Import.LogMessage("Statistics building completed: " + ProgressDetails + ", hands failed: " + errorsCount);
            RaiseStopped();
        }

        /// <summary>
        /// A build that ended by an exception is told stopped, so the progress view stops too.
        /// </summary>
        public void Dispose()
        {
            if (clock.IsRunning)
                OnStopped();
        }
    }
}
