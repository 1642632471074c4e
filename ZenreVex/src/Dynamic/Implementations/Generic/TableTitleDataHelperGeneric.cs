/*
 * Reads a generic table title: the name is the text before the first " - ", game flags come from
 * keyword searches anywhere in the title, the big blind from the second number of a stakes pair,
 * and a tournament buy-in from a currency-marked sum.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using ClientServerCommon;

namespace ZenreVex.Dynamic.Implementations.Generic
{
    /// <summary>
    /// Titles of the form "Name - stakes - game", as in "Aludra - $0.01/$0.02 USD - No Limit
    /// Hold'em" or "Tournament 123456 Table 4 - 100/200 Ante 25 - Pot Limit Omaha".
    /// </summary>
    public class TableTitleDataHelperGeneric : ITableTitleDataHelper
    {
        /// <summary>
        /// Group 2 is the number after the slash, skipping currency signs: "$0.01/$0.02" gives 0.02
        /// and "100/200" gives 200.
        /// </summary>
        private static readonly Regex Stakes = new Regex(@"([\d][\d.,]*)\s*/\s*[^\d\s]*([\d][\d.,]*)");
        /// <summary>
        /// Buy-in plus fee, summed: "$10+$1" gives (10 + 1) * 100 = 1100 cents.
        /// </summary>
        private static readonly Regex BuyIn = new Regex(@"[$€£]([\d][\d.,]*)\s*\+\s*[$€£]?([\d][\d.,]*)");

        public string GetTableName(string tableTitle)
        {
            var separator = tableTitle.IndexOf(" - ", StringComparison.Ordinal);
            return (separator < 0 ? tableTitle : tableTitle.Substring(0, separator)).Trim();
        }

        public TableTitleData GetTableTitleData(string tableTitle)
        {
            var isOmaha = tableTitle.IndexOf("Omaha", StringComparison.OrdinalIgnoreCase) >= 0;
            var isPotLimit = tableTitle.IndexOf("Pot Limit", StringComparison.OrdinalIgnoreCase) >= 0;
            var isNoLimit = tableTitle.IndexOf("No Limit", StringComparison.OrdinalIgnoreCase) >= 0;
            // IsLimit needs the word Limit with neither Pot Limit nor No Limit present; IsHoldem
            // is any title without Omaha.
            var data = new TableTitleData
            {
                IsOmaha = isOmaha,
                IsHoldem = !isOmaha,
                IsPotLimit = isPotLimit,
                IsLimit = !isPotLimit && !isNoLimit && tableTitle.IndexOf("Limit", StringComparison.OrdinalIgnoreCase) >= 0,
                IsCap = Regex.IsMatch(tableTitle, @"\bCap\b", RegexOptions.IgnoreCase),
                IsTourney = tableTitle.IndexOf("Tournament", StringComparison.OrdinalIgnoreCase) >= 0
            };

            var stakes = Stakes.Match(tableTitle);
            if (stakes.Success)
                data.BBAmount = ToDouble(stakes.Groups[2].Value);

            var buyIn = BuyIn.Match(tableTitle);
            if (buyIn.Success)
                data.BuyinInCents = (int)Math.Round((ToDouble(buyIn.Groups[1].Value) + ToDouble(buyIn.Groups[2].Value)) * 100);

            return data;
        }

        /// <summary>
        /// A comma followed by three digits groups thousands; any other comma is a decimal point.
        /// </summary>
        private static double ToDouble(string number)
        {
            // "1,000" loses its thousands comma and gives 1000, "0,50" becomes 0.50, a trailing
            // dot is trimmed, and an unparsable number gives 0.
            number = Regex.Replace(number, @",(?=\d{3}(\D|$))", string.Empty).Replace(',', '.').TrimEnd('.');
            return double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : 0;
        }
    }
}
