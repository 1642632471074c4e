/*
 * Puts a separator between each pair of characters forming a card code, so "AhKd" becomes "Ah Kd".
 * An empty input returns null.
 */
using System.Runtime.CompilerServices;

namespace JalriVo.Common
{
    public static class StringExtensions
    {
        public static string SplitCards(this string cards, string separator = " ")
        {
            string res = default;
            
            for (int j = 0; j < cards.Length; ++j)
            {
                if (j % 2 == 0 && j != 0 && j != cards.Length - 1)
                {
                    res += separator;
                }

                res += cards[j];
            }

            return res;
        }
    }
}
