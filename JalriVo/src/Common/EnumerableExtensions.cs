/*
 * LINQ-style helpers that find the position of the first element matching a predicate, or -1 if
 * none matches, and take a maximum that returns the type's default instead of throwing on an empty
 * input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace JalriVo.Common
{
    public static class EnumerableExtensions
    {
        public static int IndexOf<T>(this IEnumerable<T> en, Func<T,bool> predicate)
        {
            int i = 0;
            foreach (var e in en)
            {
                if (predicate(e)) return i;
                i++;
            }

            return -1;
        }

        public static T MaxOrDefault<T, K>(this List<K> en, Func<K,T> func)
        {
            if (en.Count == 0) return default;
            return en.Max(func);
        }

        /// <summary>
        /// The first element always seeds max, so inputs that are all negative still work, and func
        /// runs a second time for each new maximum it finds.
        /// </summary>
        public static T MaxOrDefault<T, K>(this IEnumerable<K> en, Func<K,T> func) where T : IComparable
        {
            T max = default(T);
            bool f = false;
            foreach (var e in en)
            {
                if (!f || func(e).CompareTo(max)>0)
                {
                    max = func(e);
                    if (!f) f = true;
                }
            }
            return max;
        }
    }
}
