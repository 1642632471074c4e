/*
 * Enumerates a list with wrap-around, and verifies its actions. The verify pass runs at once
 * because the method is not an iterator, and it returns the same list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace JalriVo.Common
{
    public static class ListExtensions
    {
        public static IEnumerable<T> RoundEnumerate<T>(this IList<T> list, int startingIndex)
        {
            for (int i = startingIndex; i < list.Count + startingIndex; i++)
            {
                // Indices run from startingIndex for Count steps and fold back once past the end.
                // For example, Count 4 with start 2 yields 2, 3, 0, 1. Only one wrap is applied,
                // so startingIndex should lie between 0 and Count.
                yield return list[i >= list.Count ? i - list.Count : i];
            }
        }

        public static IEnumerable<T> RoundEnumerateNext<T>(this IList<T> list, int startingIndex)
        {
            return list.RoundEnumerate(startingIndex + 1);
        }

        public static IEnumerable<T> Verify<T>(this IList<T> list) where T:ILiveAction
        {
            foreach (var v in list.OfType<IVerifiableLiveAction>())
            {
                v.Verify();
            }

            return list;
        }
    }
}
