using System;
using System.Collections.Generic;
using System.Linq;

namespace Common
{
    /// <summary>
    /// A set whose items are forgotten once their lifetime has passed since they were added.
    /// </summary>
    public class ExpirableHashSet<T>
    {
        private readonly TimeSpan lifetime;
        private readonly Dictionary<T, DateTime> expiries = new Dictionary<T, DateTime>();

        public ExpirableHashSet(TimeSpan lifetime)
        {
            this.lifetime = lifetime;
        }

        public bool Contains(T item)
        {
            RemoveExpired();
            return expiries.ContainsKey(item);
        }

        /// <summary>
        /// Adding an item again starts its lifetime anew.
        /// </summary>
        public void AddExpirable(T item)
        {
            RemoveExpired();
            expiries[item] = DateTime.UtcNow + lifetime;
        }

        private void RemoveExpired()
        {
            var now = DateTime.UtcNow;
            foreach (var item in expiries.Where(x => x.Value <= now).Select(x => x.Key).ToList())
                expiries.Remove(item);
        }
    }
}
