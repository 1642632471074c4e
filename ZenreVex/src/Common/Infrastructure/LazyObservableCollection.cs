/*
 * Fills an observable collection on demand, first from an optional list of preloaded values and
 * then from keys passed one by one to the abstract LoadItem on a background task. LoadedItemIndex
 * is a single cursor shared by both sources. Each single load moves it on by one whether or not an
 * item came out, so a failed or null load is skipped rather than retried. The batch overload
 * repeats single loads until enough non-null items arrive, the sources run out, cancellation is
 * asked for, or the attempt limit is reached. Clearing rewinds the cursor to -1.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common;
using Gurock.SmartInspect;
using ZenreVex.DataView;

namespace ZenreVex.Common.Infrastructure
{
    public abstract class LazyObservableCollection<TKey, TValue> : ThreadSafeObservableCollection<TValue>
    {
        private readonly List<TKey> m_keysList;
        private readonly List<TValue> m_initialValues;
        private readonly SessionAdvanced sessionAdvanced;
        private readonly object syncLock = new object();


        public bool BreakOnFails = true;
        public bool CancelLoadingRequested = false;


        /// <summary>
        /// A value of -1 means nothing is loaded yet, and the next position read is always
        /// LoadedItemIndex + 1.
        /// </summary>
        private int m_loadedItemIndex = -1;
        public int LoadedItemIndex
        {
            get { return m_loadedItemIndex; }
            private set { m_loadedItemIndex = value; }
        }
        
        protected LazyObservableCollection(List<TKey> keys, List<TValue> initialValues = null, SessionAdvanced log = null) : base(initialValues)
        {
            m_keysList = keys;
            m_initialValues = initialValues;
            sessionAdvanced = log ?? LogSessions.Main;

            if (initialValues != null)
            {
                // Three initial values give 2 here, so the next load reads position 3.
                LoadedItemIndex = initialValues.Count - 1;
            }
        }

        public async Task<int> LoadNextAsync(int count)
        {
            var countLoadedItems = 0;
            var iterations = 0;
            // The flag is cleared on entry and again on exit, so a request only stops the batch
            // that is running when it is set.
            CancelLoadingRequested = false;

            // With BreakOnFails and a count of 5, the loop stops after 10 attempts even if only 3
            // of them gave non-null items.
            while (HasItemsToLoad() && countLoadedItems < count && (!BreakOnFails || iterations < 2 * count) && !CancelLoadingRequested)
            {
                if (await LoadNextAsync() != null)
                    countLoadedItems++;
                iterations++;
            }

            CancelLoadingRequested = false;

            return countLoadedItems;
        }

        public bool HasItemsToLoad()
        {
            // True while either source still holds a position past the cursor.
            return m_initialValues != null && m_initialValues.Count > LoadedItemIndex + 1 || m_keysList.Count > LoadedItemIndex + 1;
        }

        public virtual async Task<TValue> LoadNextAsync()
        {
            try
            {
                // When initial values were given, they are read first; once they run out, items are
                // loaded from the key list.
                if (m_initialValues != null && m_initialValues.Count > LoadedItemIndex + 1)
                {
                    if (m_initialValues.Count > LoadedItemIndex + 1)
                    {
                        var item = m_initialValues[LoadedItemIndex + 1];
                        // A null entry is not added but still moves the cursor, and the batch loop
                        // counts it as a failed attempt.
                        if (item != null)
                            Add(item);
                        LoadedItemIndex++;
                        return item;
                    }
                }
                else
                {
                    // Keys are indexed by the same cursor, so with N initial values, key loading
                    // starts at keys[N] and earlier keys are never loaded.
                    if (m_keysList.Count > LoadedItemIndex + 1)
                    {
                        var item = await Task<TValue>.Factory.StartNew(LoadNextItemWrapper);
                        if (item != null)
                            Add(item);
                        LoadedItemIndex++;
                        return item;
                    }
                }

                return default(TValue);
            }
            catch (Exception e)
            {
                // Any exception here is logged at Error level and turned into the default value.
                sessionAdvanced?.LogExceptionUnique($"in {GetType().Name}.LoadNextAsync", e, GetType().Name, Level.Error);
                return default(TValue);
            }
        }

        public abstract TValue LoadItem(TKey key);

        protected override void ClearItems()
        {
            base.ClearItems();
            LoadedItemIndex = -1;
        }

        private TValue LoadNextItemWrapper()
        {
            try
            {
                return LoadItem(m_keysList[LoadedItemIndex + 1]);
            }
            catch (Exception e)
            {
                // A LoadItem exception is logged at Warning level and becomes the default value,
                // so the caller still moves the cursor past that key.
                sessionAdvanced?.LogExceptionUnique($"in {GetType().Name}.LoadNextAsync", e, GetType().Name, Level.Warning);
                return default(TValue);
            }
        }
    }


}
