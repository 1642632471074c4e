using System;
using System.Collections.Generic;

namespace Common
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Removes the key if the dictionary holds it; returns whether it did.
        /// </summary>
        public static bool RemoveIfExists<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary.ContainsKey(key) && dictionary.Remove(key);
        }

        /// <summary>
        /// Removes every item that matches.
        /// </summary>
        public static void Remove<T>(this List<T> list, Predicate<T> match)
        {
            list.RemoveAll(match);
        }

        /// <summary>
        /// Removes every item that matches, one Remove call each, so an observable collection
        /// reports each removal.
        /// </summary>
        public static void Remove<T>(this ICollection<T> collection, Predicate<T> match)
        {
            foreach (T item in new List<T>(collection))
                if (match(item))
                    collection.Remove(item);
        }

        /// <summary>
        /// Removes every item that matches, as Remove(match) does.
        /// </summary>
        public static void RemoveAll<T>(this ICollection<T> collection, Predicate<T> match)
        {
            collection.Remove(match);
        }

        public static void AddIfNotContains<T>(this ICollection<T> collection, T item)
        {
            if (!collection.Contains(item))
                collection.Add(item);
        }

        public static bool RemoveIfExists<T>(this ICollection<T> collection, T item)
        {
            return collection.Remove(item);
        }
    }
}
