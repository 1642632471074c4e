using System;
using System.Linq;

namespace Common
{
    public static class StringExtensions
    {
        /// <summary>
        /// The string without its last character; for example "Flop," gives "Flop". An empty or
        /// null string is returned as it is.
        /// </summary>
        public static string CutLastChar(this string str)
        {
            if (string.IsNullOrEmpty(str))
                return str;

            return str.Substring(0, str.Length - 1);
        }

        /// <summary>
        /// The string without its space characters; for example "1 234.50" gives "1234.50". Other
        /// white space such as tabs is kept. A null string is returned as it is.
        /// </summary>
        public static string RemoveSpaces(this string str)
        {
            return str?.Replace(" ", "");
        }

        /// <summary>
        /// Every space-separated word starting with a capital letter, the rest of it kept as it is;
        /// for example "don't fold" gives "Don't Fold". A null string is returned as it is.
        /// </summary>
        public static string ToTitleCase(this string str)
        {
            return str == null ? null : string.Join(" ", str.Split(' ').Select(x => x.Length == 0 ? x : char.ToUpperInvariant(x[0]) + x.Substring(1)));
        }

        /// <summary>
        /// How many times c occurs in the string; for example "hhsd" and 'h' give 2.
        /// </summary>
        public static int CountOf(this string str, char c)
        {
            return str.Count(x => x == c);
        }

        /// <summary>
        /// The text between the first occurrence of start and the next occurrence of end after
        /// it; for example "Cbet [BTN; 3bb]" with "[" and "]" gives "BTN; 3bb". Null when the
        /// string is null or start or that end is not found.
        /// </summary>
        public static string BetweenFirstAndNext(this string str, string start, string end)
        {
            if (str == null)
                return null;

            int startIndex = str.IndexOf(start, StringComparison.Ordinal);
            if (startIndex < 0)
                return null;

            startIndex += start.Length;
            int endIndex = str.IndexOf(end, startIndex, StringComparison.Ordinal);
            if (endIndex < 0)
                return null;

            return str.Substring(startIndex, endIndex - startIndex);
        }

        /// <summary>
        /// The text after the first occurrence of start; for example "a\r\nb\r\nc" with "\r\n"
        /// gives "b\r\nc". Null when the string is null or start is not found.
        /// </summary>
        public static string FromFirstToEnd(this string str, string start)
        {
            if (str == null)
                return null;

            int startIndex = str.IndexOf(start, StringComparison.Ordinal);
            return startIndex < 0 ? null : str.Substring(startIndex + start.Length);
        }

        /// <summary>
        /// The lines of the text, without line breaks; empty lines are kept.
        /// </summary>
        public static string[] GetStrokes(this string str)
        {
            return str.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
        }

        /// <summary>
        /// The string with every occurrence of value removed; for example "%Main%" with "%" gives
        /// "Main".
        /// </summary>
        public static string Remove(this string str, string value)
        {
            return str.Replace(value, "");
        }

        /// <summary>
        /// The string cut to maxLength characters, its end replaced by "..." when it was longer;
        /// for example "AA,KK,QQ" with 6 gives "AA,...". A null string is returned as it is.
        /// </summary>
        public static string CutOverflow(this string str, int maxLength)
        {
            if (str == null || str.Length <= maxLength)
                return str;

            return str.Substring(0, maxLength - 3) + "...";
        }

        /// <summary>
        /// The string without its last count characters; for example "\Main\" with 1 gives "\Main".
        /// A string no longer than count gives "".
        /// </summary>
        public static string RemoveLast(this string str, int count)
        {
            return str.Length <= count ? string.Empty : str.Substring(0, str.Length - count);
        }
    
        /// <summary>
        /// The string ends in a digit, as table names with a number do: "Rio 2".
        /// </summary>
        public static bool EndsWithInteger(this string str)
        {
            return !string.IsNullOrEmpty(str) && char.IsDigit(str[str.Length - 1]);
        }

        /// <summary>
        /// The lines of the text, without their line breaks.
        /// </summary>
        public static string[] GetStrokes(this System.Text.StringBuilder text)
        {
            return text.ToString().GetStrokes();
        }
    }
}
