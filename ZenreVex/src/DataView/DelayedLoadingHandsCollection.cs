/*
 * An observable hand collection that fetches hands one at a time from the database, following the
 * given id list in order, and appends each to the end.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    [Obsolete]
    public class DelayedLoadingHandsCollection : ThreadSafeObservableCollection<Hand>
    {
        private readonly List<int> handsIds;

        public int LoadedHandIndex { get; private set; }

        public DelayedLoadingHandsCollection(List<int> handsIds, List<Hand> initialHands = null) : base(initialHands)
        {
            this.handsIds = handsIds;
        }

        /// <summary>
        /// Loads next hand async and adds it to the end of the list
        /// </summary>
        public virtual async void LoadNextHandAsync()
        {
            // Does nothing once LoadedHandIndex + 1 would pass the list end. LoadedHandIndex
            // starts at 0, so the first call fetches handsIds[1].
            if (handsIds.Count > this.LoadedHandIndex + 1)
            {
                // The database read runs on a worker task. The add and the index increment run
                // after the await, so the index moves only after the hand is in the list.
                var hand = await Task.Factory.StartNew(this.LoadNextHand);
                this.Add(hand);

                var currentIndex = this.LoadedHandIndex;
                this.LoadedHandIndex = currentIndex + 1;
            }
        }

        private Hand LoadNextHand()
        {
            return HandsFromDatabaseProvider.GetHand(this.handsIds[this.LoadedHandIndex + 1]);
        }
    }
}
