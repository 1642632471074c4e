/*
 * Counts what a report build does, phase by phase: players processed and found while searching,
 * players loaded, hands processed with the summed cases and opportunities, then saving. Flags set
 * by the Started and Completed calls pick which phase ProgressDetails and ProgressPercents
 * describe. The calculating flag is checked before the loading flag, and once both are cleared the
 * search figures show again. OnFindingPlayersStarted must come first, since it starts the clock
 * and raises Started, and OnSavingCompleted stops the clock and raises Stopped.
 */
using System;
using System.Diagnostics;
using System.Threading;
using ZenreVex.Common;

namespace ZenreVex.RangeResearch
{
    /// <summary>
    /// Counts what a report build does, phase by phase, for the progress view and the result's
    /// header; the build runs on a worker thread, so the counts are kept with Interlocked.
    /// </summary>
    public class RangeReportBuildObserver : IRangeReportBuildObserver, IProgressProvider
    {
        /// <summary>
        /// The scale of the search phase's percent; later phases are scaled by foundPlayers or
        /// handsToProcess instead.
        /// </summary>
        private readonly int playersToLoad;
        /// <summary>
        /// Runs from OnFindingPlayersStarted to OnSavingCompleted, so ElapsedTime covers every
        /// phase, saving included.
        /// </summary>
        private readonly Stopwatch clock = new Stopwatch();
        private int playersProcessedWhileFinding;
        private int foundPlayers;
        private int loadedPlayers;
        private int handsToProcess;
        private int handsProcessed;
        /// <summary>
        /// Summed over every filter's data of every counted player; CalculateStats passes 1 or 0
        /// for each, so cases never exceeds opps.
        /// </summary>
        private int cases;
        private int opps;
        private bool isLoadingData;
        private bool isCalculatingStats;

        /// <param name="playersToLoad">The players the search goes through, the scale of its
        /// progress.</param>
        public RangeReportBuildObserver(int playersToLoad)
        {
            this.playersToLoad = playersToLoad;
        }

        public event Action Started;

        public event Action Stopped;

        public int PlayersProcessedWhileFinding => playersProcessedWhileFinding;

        public int FoundPlayers => foundPlayers;

        public int LoadedPlayers => loadedPlayers;

        /// <summary>
        /// Write-only here; CalculateStats sets it to the number of built hand ids before its loop,
        /// as the total of the calculating phase.
        /// </summary>
        public int HandsToProcess
        {
            set { handsToProcess = value; }
        }

        public int HandsProcessed
        {
            get { return handsProcessed; }
            set { handsProcessed = value; }
        }

        public string CurrentOperationDescription { get; private set; }

        public bool PerformingProgresslessOperation { get; private set; }

        public TimeSpan ElapsedTime => clock.Elapsed;

        /// <summary>
        /// Players found while searching, then players loaded, or hands and the stat's cases over
        /// its opportunities while calculating.
        /// </summary>
        public string ProgressDetails
        {
            // The order of the checks matters: a build that set both flags reports hands, not
            // players.
            get
            {
                if (isCalculatingStats)
                    return $"{handsProcessed}/{handsToProcess} {Properties.RangeResearch.HandsProcessed}, {cases}/{opps}";

                if (isLoadingData)
                    return $"{loadedPlayers}/{foundPlayers} {Properties.RangeResearch.PlayersLoaded}";

                return $"{foundPlayers}/{playersProcessedWhileFinding} {Properties.RangeResearch.PlayersFound}";
            }
        }

        public double ProgressPercents
        {
            get
            {
                if (isCalculatingStats)
                    return Percents(handsProcessed, handsToProcess);

                if (isLoadingData)
                    return Percents(loadedPlayers, foundPlayers);

                // Example: 30 of 120 players processed gives 25.
                return Percents(playersProcessedWhileFinding, playersToLoad);
            }
        }

        public void OnFindingPlayersStarted()
        {
            CurrentOperationDescription = Properties.RangeResearch.FindingPlayers;
            // Start resumes rather than resets, so a second OnFindingPlayersStarted on the same
            // observer adds to the elapsed time.
            clock.Start();
            Started?.Invoke();
        }

        public void OnFindingPlayersCompleted()
        {
        }

        public void OnFindingPlayerProcessed()
        {
            Interlocked.Increment(ref playersProcessedWhileFinding);
        }

        public void OnPlayerFound()
        {
            Interlocked.Increment(ref foundPlayers);
        }

        public void OnLoadingDataStarted()
        {
            CurrentOperationDescription = Properties.RangeResearch.LoadingData;
            isLoadingData = true;
        }

        public void OnPlayersDataLoaded()
        {
            Interlocked.Increment(ref loadedPlayers);
        }

        public void OnLoadingDataCompleted()
        {
            isLoadingData = false;
        }

        public void OnCalculatingStatsStarted()
        {
            CurrentOperationDescription = Properties.RangeResearch.CalculatingStats;
            isCalculatingStats = true;
        }

        public void OnStatCaseOppsFound(int cases, int opps)
        {
            // this.cases and this.opps name the fields, which the parameters of the same names
            // hide.
            Interlocked.Add(ref this.cases, cases);
            Interlocked.Add(ref this.opps, opps);
        }

        public void OnCalculatingStatsCompleted()
        {
            isCalculatingStats = false;
        }

        /// <summary>
        /// Saving shows no progress of its own.
        /// </summary>
        public void OnSavingStarted()
        {
            CurrentOperationDescription = Properties.RangeResearch.Saving;
            PerformingProgresslessOperation = true;
        }

        public void OnSavingCompleted()
        {
            PerformingProgresslessOperation = false;
            clock.Stop();
            Stopped?.Invoke();
        }

        /// <summary>
        /// A zero or negative total gives 0, not a division by zero, and the result is capped at
        /// 100: 130 done of 120 gives 100, 45 of 60 gives 75.
        /// </summary>
        private static double Percents(int done, int total)
        {
            return total <= 0 ? 0 : Math.Min(100, done * 100.0 / total);
        }
    }
}
