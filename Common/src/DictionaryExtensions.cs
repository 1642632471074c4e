using System.Collections.Generic;

namespace Common
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// The value of the key, a new one added first when the key is missing.
        /// </summary>
        public static TValue GetOrCreate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) where TValue : new()
        {
            if (!dictionary.TryGetValue(key, out var value))
                dictionary.Add(key, value = new TValue());
            return value;
        }

        /// <summary>
        /// Adds the value to the key's list, making the list when the key is missing.
        /// </summary>
        public static void AddOrAddToList<TKey, TValue>(this IDictionary<TKey, List<TValue>> dictionary, TKey key, TValue value)
        {
            if (!dictionary.TryGetValue(key, out var list))
                dictionary.Add(key, list = new List<TValue>());
            list.Add(value);
        }

        public static IDictionary<TKey, TValue> AddOrSet<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            dictionary[key] = value;
            return dictionary;
        }

        /// <summary>
        /// Gives default(TValue) for a missing key.
        /// </summary>
        public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            dictionary.TryGetValue(key, out var value);
            return value;
        }

        /// <summary>
        /// Inserts value at index of the key's list, a new list added first when the key is missing.
        /// </summary>
        public static void AddOrInsertToList<TKey, TValue>(this IDictionary<TKey, List<TValue>> dictionary, TKey key, int index, TValue value)
        {
            dictionary.GetOrCreate(key).Insert(index, value);
        }

        /// <summary>
        /// Removes the first entry whose value equals value; false when no entry holds it.
        /// </summary>
        public static bool RemoveFirstValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TValue value)
        {
            EqualityComparer<TValue> comparer = EqualityComparer<TValue>.Default;
            foreach (KeyValuePair<TKey, TValue> entry in dictionary)
            {
                if (comparer.Equals(entry.Value, value))
                    return dictionary.Remove(entry.Key);
            }
            return false;
        }
    }
}
