using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Threading;

namespace ZenreVex.DataView
{
    /// <summary>
    /// An observable collection that any thread may change: every change is carried out on the
    /// thread that created the collection, so bound views always hear of it on their own thread.
    /// A change from another thread waits until it has been made.
    /// </summary>
    public class ThreadSafeObservableCollection<T> : ObservableCollection<T>
    {
        private readonly Dispatcher dispatcher;

        /// <summary>
        /// Starts with the given items, or empty when there are none.
        /// </summary>
        public ThreadSafeObservableCollection(IEnumerable<T> items = null)
            : base(items ?? new List<T>())
        {
            dispatcher = Dispatcher.CurrentDispatcher;
        }

        protected override void InsertItem(int index, T item)
        {
            OnOwnerThread(() => base.InsertItem(index, item));
        }

        protected override void RemoveItem(int index)
        {
            OnOwnerThread(() => base.RemoveItem(index));
        }

        protected override void SetItem(int index, T item)
        {
            OnOwnerThread(() => base.SetItem(index, item));
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            OnOwnerThread(() => base.MoveItem(oldIndex, newIndex));
        }

        protected override void ClearItems()
        {
            OnOwnerThread(() => base.ClearItems());
        }

        private void OnOwnerThread(Action change)
        {
            if (dispatcher.CheckAccess())
                change();
            else
                dispatcher.Invoke(change);
        }
    }
}
