using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Common
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The items that are not null, in their order.
        /// </summary>
        public static IEnumerable<T> NotNull<T>(this IEnumerable<T> source) where T : class
        {
            return source.Where(x => x != null);
        }

        /// <summary>
        /// The items of source until it fails: an exception thrown while enumerating is logged to
        /// session, once for each kind of failure, and ends the items instead of reaching the
        /// caller.
        /// </summary>
        public static IEnumerable<T> EnumerateCatch<T>(this IEnumerable<T> source, SessionAdvanced session)
        {
            using (var enumerator = source.GetEnumerator())
            {
                while (true)
                {
                    try
                    {
                        if (!enumerator.MoveNext())
                            yield break;
                    }
                    catch (Exception ex)
                    {
                        session?.LogExceptionUnique("in EnumerateCatch", ex, ex.GetType().FullName);
                        yield break;
                    }

                    yield return enumerator.Current;
                }
            }
        }

        /// <summary>
        /// Runs action on every item, in order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
                action(item);
        }

        /// <summary>
        /// Joins the text of every item with separator between them; for example (1, 2, 3) with
        /// ", " gives "1, 2, 3". No items give an empty string.
        /// </summary>
        public static string AggregateToStr<T>(this IEnumerable<T> source, Func<T, string> toString, string separator)
        {
            return string.Join(separator, source.Select(toString));
        }

        /// <summary>
        /// Joins the text of every item with nothing between them; for example (1, 2) with
        /// x => x + "\n" gives "1\n2\n".
        /// </summary>
        public static string AggregateToStr<T>(this IEnumerable<T> source, Func<T, string> toString)
        {
            return string.Concat(source.Select(toString));
        }

        /// <summary>
        /// Joins the ToString() text of every item with separator between them.
        /// </summary>
        public static string AggregateToStr<T>(this IEnumerable<T> source, string separator)
        {
            return source.AggregateToStr(x => x?.ToString(), separator);
        }

        /// <summary>
        /// Maps every item with selector into a new list; for example ("a ", " b") with Trim
        /// gives ["a", "b"].
        /// </summary>
        public static List<TResult> ToList<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector)
        {
            return source.Select(selector).ToList();
        }

        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            return new ObservableCollection<T>(source);
        }

        /// <summary>
        /// Maps every item with selector into a new observable collection.
        /// </summary>
        public static ObservableCollection<TResult> ToObservableCollection<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector)
        {
            return new ObservableCollection<TResult>(source.Select(selector));
        }

        /// <summary>
        /// The items that are not equal to item, in their order.
        /// </summary>
        public static IEnumerable<T> NotEqual<T>(this IEnumerable<T> source, T item)
        {
            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            return source.Where(x => !comparer.Equals(x, item));
        }

        /// <summary>
        /// True when no item occurs twice; an empty sequence counts as distinct.
        /// </summary>
        public static bool IsDistinct<T>(this IEnumerable<T> source)
        {
            var seen = new HashSet<T>();
            return source.All(seen.Add);
        }

        /// <summary>
        /// Every combination of count items taken by position, each in source order; for example
        /// (5, 7, 9) with 2 gives (5, 7), (5, 9), (7, 9). Equal items at different positions give
        /// separate combinations. Nothing is given when count exceeds the number of items.
        /// </summary>
        public static IEnumerable<List<T>> GetCombo<T>(this IEnumerable<T> source, int count)
        {
            List<T> items = source.ToList();
            if (count < 0 || count > items.Count)
                yield break;

            // indexes holds the positions of the current combination, always increasing.
            int[] indexes = Enumerable.Range(0, count).ToArray();
            while (true)
            {
                yield return indexes.Select(i => items[i]).ToList();

                // The rightmost position that can still move forward is advanced, and the ones
                // after it follow it directly.
                int k = count - 1;
                while (k >= 0 && indexes[k] == items.Count - count + k)
                    k--;
                if (k < 0)
                    yield break;

                indexes[k]++;
                for (int j = k + 1; j < count; j++)
                    indexes[j] = indexes[j - 1] + 1;
            }
        }

        /// <summary>
        /// Sets min and max to the smallest and the largest value; with no values both are left
        /// as they are.
        /// </summary>
        public static void GetMinMax(this IEnumerable<int> values, ref int min, ref int max)
        {
            bool first = true;
            foreach (int value in values)
            {
                if (first || value < min)
                    min = value;
                if (first || value > max)
                    max = value;
                first = false;
            }
        }

        /// <summary>
        /// For values without repeats: true when they are consecutive numbers in any order, that
        /// is when the largest minus the smallest is one less than their count. For example
        /// (7, 5, 8, 6) is in a row and (5, 6, 8, 9) is not. An empty sequence is not in a row.
        /// </summary>
        public static bool IsInARowForDistinct(this IEnumerable<int> values)
        {
            List<int> list = values.ToList();
            if (list.Count == 0)
                return false;

            return list.Max() - list.Min() == list.Count - 1;
        }

        /// <summary>
        /// Whether at least count items match, without counting past count.
        /// </summary>
        public static bool CountAtLeast<T>(this IEnumerable<T> source, int count, Func<T, bool> predicate)
        {
            return count <= 0 || source.Where(predicate).Skip(count - 1).Any();
        }

        /// <summary>
        /// The item before the last one; throws when there are fewer than two.
        /// </summary>
        public static T PrevLast<T>(this IList<T> source)
        {
            return source[source.Count - 2];
        }

        /// <summary>
        /// The largest value of the selector, or default(T) for an empty sequence.
        /// </summary>
        public static T MaxOrDefault<TSource, T>(this IEnumerable<TSource> source, Func<TSource, T> selector)
        {
            return source.Select(selector).DefaultIfEmpty().Max();
        }

        /// <summary>
        /// The first item with the smallest key; default(T) for an empty sequence.
        /// </summary>
        public static T WithMinValue<T, TKey>(this IEnumerable<T> source, Func<T, TKey> key) where TKey : IComparable
        {
            T best = default(T);
            TKey bestKey = default(TKey);
            bool any = false;
            foreach (var item in source)
            {
                TKey itemKey = key(item);
                if (!any || itemKey.CompareTo(bestKey) < 0)
                {
                    best = item;
                    bestKey = itemKey;
                    any = true;
                }
            }
            return best;
        }

        /// <summary>
        /// The first item with the largest key; default(T) for an empty sequence.
        /// </summary>
        public static T WithMaxValue<T>(this IEnumerable<T> source, Func<T, IComparable> key)
        {
            T best = default(T);
            IComparable bestKey = null;
            bool any = false;
            foreach (var item in source)
            {
                IComparable itemKey = key(item);
                if (!any || itemKey.CompareTo(bestKey) > 0)
                {
                    best = item;
                    bestKey = itemKey;
                    any = true;
                }
            }
            return best;
        }

        /// <summary>
        /// The first item of each key, in order; hash gives the hash code of an item, which must be
        /// the same for items of equal keys.
        /// </summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> key, Func<T, int> hash)
        {
            return source.Distinct(new KeyComparer<T, TKey>(key, hash));
        }

        private class KeyComparer<T, TKey> : IEqualityComparer<T>
        {
            private readonly Func<T, TKey> key;
            private readonly Func<T, int> hash;

            public KeyComparer(Func<T, TKey> key, Func<T, int> hash)
            {
                this.key = key;
                this.hash = hash;
            }

            public bool Equals(T x, T y) => EqualityComparer<TKey>.Default.Equals(key(x), key(y));

            public int GetHashCode(T obj) => hash(obj);
        }
    }
}
