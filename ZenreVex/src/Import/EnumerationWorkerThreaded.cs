/*
 * Spreads the enumeration over several tasks that share one enumerator. Start launches the tasks
 * and returns without waiting; each task runs WorkerThread until items run out or a stop is
 * requested. Each task's continuation removes it from the list. When a removal leaves the list
 * empty, the worker reports Stopped or Completed and clears IsStopping.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZenreVex.Import
{
    public abstract class EnumerationWorkerThreaded<T> : EnumerationWorker<T>
    {
        private readonly int _threadsCount;

        private List<Task> _tasks;

        protected EnumerationWorkerThreaded(IEnumerator<T> enumerator, int threadsCount) : base(enumerator)
        {
            _tasks = new List<Task>();
            _threadsCount = threadsCount;
        }

        /// <summary>
        /// Unlike the base class, Start takes no LockObject and does not reset StopRequested.
        /// </summary>
        public override void Start()
        {
            if (WorkerObserver != null)
                WorkerObserver.OnPreviewStarted();

            if (IsStopping)
                throw new InvalidOperationException("Tying to start EnumerationWorker while it is stopping");

            for (var i = 0; i < _threadsCount; i++)
            {
                // Tasks start 100 ms apart, so Start takes at least threadsCount × 100 ms; with 4
                // threads that is 400 ms before OnStarted.
                Thread.Sleep(100);

                // The worker task itself is listed, as OnTaskCompleted receives it and removes it.
                lock (_tasks)
                {
                    // Holding the lock while adding and attaching the continuation means
                    // OnTaskCompleted, which takes the same lock, cannot remove a fast-finishing
                    // task before it is listed.
                    var task = Task.Factory.StartNew(WorkerThread);
                    _tasks.Add(task);
                    task.ContinueWith(OnTaskCompleted);
                }
            }

            OnStarted();
        }

        public void WorkerThread()
        {
            while (!StopRequested)
            {
                T item;
                lock (Enumerator)
                {
                    if (!Enumerator.MoveNext())
                        break;

                    item = Enumerator.Current;
                }

                Handle(item);

                OnItemHandled(item);
            }
        }

        public void OnTaskCompleted(Task task)
        {
            bool isLast;
            lock (_tasks)
            {
                _tasks.Remove(task);
                isLast = _tasks.Count == 0;
            }
            
            if (isLast)
            {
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
        }
    }
}
