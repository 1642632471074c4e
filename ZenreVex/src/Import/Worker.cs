/*
 * Base worker that owns the stop protocol and lifecycle notifications. Start and Stop run under
 * LockObject, Stop only raises flags, and subclasses poll StopRequested and finish by calling
 * OnStopped or OnCompleted. Each notification raises the C# event first and then calls
 * WorkerObserver if one is set.
 */
using System;

namespace ZenreVex.Import
{
    public abstract class Worker
    {
        public IWorkerObserver WorkerObserver;

        private bool _stopRequested;

        public bool IsStopping = false;

        public event Action<Worker> Started;

        public event Action<Worker> Stopped;

        public event Action<Worker> Completed;

        protected bool StopRequested
        {
            get
            {
                return _stopRequested;
            }
            set
            {
                _stopRequested = value;
            }
        }

        /// <summary>
        /// Guards Start and Stop against each other.
        /// </summary>
        protected readonly object LockObject = new object();

        public virtual void Start()
        {
            lock (LockObject)
            {
                if (WorkerObserver != null)
                    WorkerObserver.OnPreviewStarted();

                if (IsStopping)
                    throw new InvalidOperationException("Tying to start EnumerationWorker while it is stopping");

                // Cleared so that a stop left over from an earlier run does not end this run at
                // once.
                StopRequested = false;

                OnStarted();
            }
        }

        /// <summary>
        /// Stop does not wait: it sets IsStopping and StopRequested, and the running loop clears
        /// both when it ends. If it is called while nothing runs, IsStopping stays set and a later
        /// Start throws.
        /// </summary>
        public virtual void Stop()
        {
            lock (LockObject)
            {
                if (WorkerObserver != null)
                {
                    WorkerObserver.OnPreviewStopped();
                }

                IsStopping = true;

                StopRequested = true;
            }
        }

        protected virtual void OnStarted()
        {
            if (Started != null)
                Started(this);

            if (WorkerObserver != null)
                WorkerObserver.OnStarted();
        }

        protected virtual void OnCompleted()
        {
            if (Completed != null)
                Completed(this);

            if (WorkerObserver != null)
                WorkerObserver.OnCompleted();
        }

        protected virtual void OnStopped()
        {
            if (Stopped != null)
                Stopped(this);

            if (WorkerObserver != null)
                WorkerObserver.OnStopped();
        }
    }
}
