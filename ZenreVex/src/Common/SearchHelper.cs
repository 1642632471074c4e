using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Common
{
    public static class SearchHelper
    {
        /// <summary>
        /// The items whose text contains the searched text, ignoring case, in their given order
        /// and at most maxCount of them.
        /// </summary>
        public static List<T> SearchByContain<T>(string searchedText, IEnumerable<T> items, Func<T, string> getText, int maxCount)
        {
            return items
                .Where(x => getText(x)?.IndexOf(searchedText, StringComparison.OrdinalIgnoreCase) >= 0)
                .Take(maxCount)
                .ToList();
        }
    }
}
