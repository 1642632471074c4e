using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Values by key, each read once through the loader and kept until Clear. CachedItems is the
    /// lock for every access.
    /// </summary>
    public class KeyValueCache<TKey, TValue>
    {
        protected readonly Dictionary<TKey, TValue> CachedItems = new Dictionary<TKey, TValue>();
        private readonly IItemLoader<TKey, TValue> loader;

        public KeyValueCache(IItemLoader<TKey, TValue> loader)
        {
            this.loader = loader;
        }

        /// <summary>
        /// The cached value, or the loaded one, which is then cached.
        /// </summary>
        public TValue GetItem(TKey key)
        {
            lock (CachedItems)
            {
                if (!CachedItems.TryGetValue(key, out var value))
                {
                    value = loader.LoadItem(key);
                    CachedItems.Add(key, value);
                }
                return value;
            }
        }

        public void Clear()
        {
            lock (CachedItems)
                CachedItems.Clear();
        }
    }
}
