using System;
using System.Diagnostics;
using ZenreVex.Common;

namespace ZenreVex.Import
{
    /// <summary>
    /// What the progress view reads of an import or a statistics build: the time it has run, the
    /// hands it handled per second and the operation it is doing.
    /// </summary>
    public abstract class WorkerProgressObserver : IProgressProvider
    {
        protected readonly Stopwatch clock = new Stopwatch();

        public event Action Started;

        public event Action Stopped;

        public abstract int HandsProcessedCount { get; }

        public abstract double ProgressPercents { get; }

        public abstract string ProgressDetails { get; }

        public string CurrentOperationDescription { get; set; }

        public bool PerformingProgresslessOperation { get; set; }

        public TimeSpan ElapsedTime => clock.Elapsed;

        /// <summary>
        /// Hands handled per second since the work started.
        /// </summary>
        public double Speed
        {
            get
            {
                var seconds = ElapsedTime.TotalSeconds;
                return seconds > 0 ? HandsProcessedCount / seconds : 0;
            }
        }

        public void OnStarted()
        {
            clock.Start();
            Started?.Invoke();
        }

        protected void RaiseStopped()
        {
            Stopped?.Invoke();
        }
    }
}
