/*
 * Tracks one parallel stats-building worker: its callbacks bump hand and error counters, set
 * working, stopping and saving flags, and time the players-cache save. Start, preview-stop, stop
 * and completion are forwarded to Controller, passing this observer, so Controller must be set
 * before those callbacks fire.
 */
namespace ZenreVex.Import
{
    public class BuildStatsWorkerPararrelObserver : IBuildStatsWorkerObserver
    {
        public int HandsProcessedCount;

        public bool IsWorking;

        public bool IsStopping;

        public bool IsSavingPlayers;

        public System.Diagnostics.Stopwatch SavingPlayersClock;

        public int ErrorsCount;

        private BuildStatsWorkerObserversController _controller;

        public BuildStatsWorkerObserversController Controller
        {
            get
            {
                return _controller;
            }
            set
            {
                _controller = value;
            }
        }

        public void OnItemHandled(ParseAndProcess.Hand item)
        {
            HandsProcessedCount++;
        }

        public void OnPreviewStarted()
        {
            IsWorking = true;
        }

        public void OnStarted()
        {
            Controller.OnBswStarted(this);
        }

        public void OnPreviewStopped()
        {
            IsStopping = true;

            Controller.OnBswPreviewStop(this);
        }

        /// <summary>
        /// Stopping and completing clear both flags before telling the controller, so the
        /// controller already sees this observer as idle.
        /// </summary>
        public void OnStopped()
        {
            IsStopping = false;
            IsWorking = false;

            Controller.OnBswStopped(this);
        }

        public void OnCompleted()
        {
            IsStopping = false;
            IsWorking = false;

            Controller.OnBswCompleted(this);
        }

        /// <summary>
        /// SavingPlayersClock is never created here and must be assigned before this call; Restart
        /// zeroes it, so each save is timed on its own.
        /// </summary>
        public void OnPreviewSavePlayersCache()
        {
            IsSavingPlayers = true;

            SavingPlayersClock.Restart();
        }

        public void OnPlayersCacheSaved()
        {
            IsSavingPlayers = false;

            SavingPlayersClock.Stop();

            global::Common.Logger.Main.WatchDouble("SavinglayersCacheParallelTime", SavingPlayersClock.Elapsed.TotalSeconds);
        }

        public void OnErrorInHand(ParseAndProcess.Hand hand)
        {
            ErrorsCount++;
        }
    }
}
