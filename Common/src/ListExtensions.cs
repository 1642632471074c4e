using System;
using System.Collections.Generic;
using System.Linq;

namespace Common
{
    public static class ListExtensions
    {
        /// <summary>
        /// Sorts the list in place by the key, ascending; items with equal keys keep their order.
        /// Returns the same list.
        /// </summary>
        public static List<T> SortBy<T, TKey>(this List<T> list, Func<T, TKey> keySelector)
        {
            List<T> sorted = list.OrderBy(keySelector).ToList();
            list.Clear();
            list.AddRange(sorted);
            return list;
        }

        /// <summary>
        /// Sorts the list in place by the key, ascending, as SortBy with a typed key.
        /// </summary>
        public static List<T> SortBy<T>(this List<T> list, Func<T, IComparable> keySelector)
        {
            return list.SortBy<T, IComparable>(keySelector);
        }

        /// <summary>
        /// The first item that matches predicate. When none does, a new item is made with the
        /// constructor of T that takes constructorArgs, added to the end of the list and
        /// returned.
        /// </summary>
        public static T GetOrCreate<T>(this List<T> list, Func<T, bool> predicate, params object[] constructorArgs)
        {
            foreach (T item in list)
            {
                if (predicate(item))
                    return item;
            }

            var created = (T)Activator.CreateInstance(typeof(T), constructorArgs);
            list.Add(created);
            return created;
        }

        /// <summary>
        /// True when both lists hold the same elements the same number of times, in any order; two
        /// nulls count as the same.
        /// </summary>
        public static bool ContainstSameElementsRegardlessOrder<T>(List<T> list1, List<T> list2)
        {
            if (list1 == null || list2 == null)
                return list1 == list2;
            if (list1.Count != list2.Count)
                return false;
            var rest = new List<T>(list2);
            foreach (var item in list1)
                if (!rest.Remove(item))
                    return false;
            return true;
        }
    
        /// <summary>
        /// Adds the item unless the list already holds it.
        /// </summary>
        public static void AddIfNotContains<T>(this List<T> list, T item)
        {
            if (!list.Contains(item))
                list.Add(item);
        }

        /// <summary>
        /// Removes the item when the list holds it; false when it did not.
        /// </summary>
        public static bool RemoveIfExists<T>(this List<T> list, T item)
        {
            return list.Remove(item);
        }

        /// <summary>
        /// Puts the item at index, taking it out of the place it held before, so that the list
        /// holds it once: a list of recent choices puts the latest first this way.
        /// </summary>
        public static void InsertAndRefresh<T>(this List<T> list, int index, T item)
        {
            list.Remove(item);
            list.Insert(Math.Min(index, list.Count), item);
        }
    }
}
