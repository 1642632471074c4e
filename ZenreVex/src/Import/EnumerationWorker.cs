/*
 * Runs a blocking pull loop over a shared enumerator on the calling thread. Start announces itself
 * to the observer, then takes items one at a time, passes each to the subclass's Handle and
 * reports it. The loop ends when the enumerator runs dry or Stop sets StopRequested, and then
 * Stopped or Completed is raised and IsStopping cleared, so Start returns only when the work has
 * ended.
 */
using System;
using System.Collections.Generic;

namespace ZenreVex.Import
{
    public abstract class EnumerationWorker<T> : Worker
    {
        private IEnumerationWorkerObserver<T> _enumerationWorkerObserver;
        public IEnumerationWorkerObserver<T> EnumerationWorkerObserver
        {
            get
            {
                return _enumerationWorkerObserver;
            }
            set
            {
                // Also stored as WorkerObserver, so the base class's start, stop and completion
                // notices reach the same observer.
                _enumerationWorkerObserver = value;
                WorkerObserver = value;
            }
        }

        private IEnumerator<T> _enumerator;

        public IEnumerator<T> Enumerator
        {
            get
            {
                return _enumerator;
            }
            set
            {
                _enumerator = value;
            }
        }

        public EnumerationWorker(IEnumerator<T> enumerator)
        {
            Enumerator = enumerator;
        }

        public abstract void Handle(T item);

        public override void Start()
        {
            lock (LockObject)
            {
                if (IsStopping)
                    throw new InvalidOperationException("Tying to start EnumerationWorker while it is stopping");

                if (EnumerationWorkerObserver != null)
                    EnumerationWorkerObserver.OnPreviewStarted();

                base.Start();
            }

            while (!StopRequested)
            {
                T item;
                // MoveNext and Current are read under one lock, so another thread sharing the
                // enumerator cannot advance it between the two calls; Handle runs outside the
                // lock.
                lock (Enumerator)
                {
                    if (!Enumerator.MoveNext())
                        break;

                    item = Enumerator.Current;
                }

                Handle(item);

                OnItemHandled(item);
            }

            // If Stop came in after the last item was taken, the run is still reported as stopped
            // rather than completed.
            if (StopRequested)
            {
                StopRequested = false;
                OnStopped();
            }
            else
            {
                OnCompleted();
            }

            IsStopping = false;
        }

        protected void OnItemHandled(T item)
        {
            if (EnumerationWorkerObserver != null)
                EnumerationWorkerObserver.OnItemHandled(item);
        }
    }
}
