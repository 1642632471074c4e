/*
 * Each worker reports OnBswStarted, optionally OnBswPreviewStop, then OnBswStopped or
 * OnBswCompleted. One lock, taken on the observers list, guards both lists and the stopping flag.
 * The counts sum every worker started so far, not only running ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Import
{
    /// <summary>
    /// Follows the statistics build workers that run side by side: how many hands they handled
    /// together and when the last of them has finished.
    /// </summary>
    public class BuildStatsWorkerObserversController
    {
        /// <summary>
        /// Keeps every worker ever started, so finished workers still count in the sums; running
        /// holds only those not yet finished.
        /// </summary>
        private readonly List<BuildStatsWorkerPararrelObserver> observers = new List<BuildStatsWorkerPararrelObserver>();
        private readonly List<BuildStatsWorkerPararrelObserver> running = new List<BuildStatsWorkerPararrelObserver>();
        /// <summary>
        /// Set when any worker begins stopping; read and cleared when the last running worker
        /// finishes.
        /// </summary>
        private bool isStopping;

        /// <summary>
        /// Raised once no worker runs any more; the argument is true when they were stopped
        /// rather than all completed.
        /// </summary>
        public event Action<bool> AllFinished;

        public int HandsProcessedCount
        {
            get
            {
                lock (observers)
                    return observers.Sum(x => x.HandsProcessedCount);
            }
        }

        public int ErrorsCount
        {
            get
            {
                lock (observers)
                    return observers.Sum(x => x.ErrorsCount);
            }
        }

        public bool IsWorking
        {
            get
            {
                lock (observers)
                    return running.Count > 0;
            }
        }

        public void OnBswStarted(BuildStatsWorkerPararrelObserver observer)
        {
            lock (observers)
            {
                if (!observers.Contains(observer))
                    observers.Add(observer);
                if (!running.Contains(observer))
                    running.Add(observer);
            }
        }

        public void OnBswPreviewStop(BuildStatsWorkerPararrelObserver observer)
        {
            lock (observers)
                isStopping = true;
        }

        public void OnBswStopped(BuildStatsWorkerPararrelObserver observer)
        {
            OnFinished(observer);
        }

        public void OnBswCompleted(BuildStatsWorkerPararrelObserver observer)
        {
            OnFinished(observer);
        }

        private void OnFinished(BuildStatsWorkerPararrelObserver observer)
        {
            bool allFinished;
            bool stopped;
            lock (observers)
            {
                // Remove is false for a worker not in running, so a second finish report cannot
                // raise AllFinished again. With two workers, the first finish leaves a count of 1,
                // and only the second raises the event.
                allFinished = running.Remove(observer) && running.Count == 0;
                stopped = isStopping;
                if (allFinished)
                    isStopping = false;
            }

            // The event is raised outside the lock, with both values taken while the lock was
            // held.
            if (allFinished)
                AllFinished?.Invoke(stopped);
        }
    }
}
