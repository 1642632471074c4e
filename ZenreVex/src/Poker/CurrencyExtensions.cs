/*
 * Maps Currencies values to display symbols and to AmountUnits, and converts amounts between
 * currencies by going through dollars. The ratios are read from the ConfigCurrencies singleton on
 * every conversion, so a changed setting applies to the next call. Members without a mapping throw
 * ArgumentOutOfRangeException. The int overload widens to double and follows the same path.
 */
using System;
using ZenreVex.Common;
using ZenreVex.Config;

namespace ZenreVex.Poker
{
    public static class CurrencyExtensions
    {
        /// <summary>
        /// The symbol written next to an amount, for example "$" for Dollar.
        /// </summary>
        public static string ToAbbreviation(this Currencies currency)
        {
            switch (currency)
            {
                case Currencies.Dollar:
                    return "$";
                case Currencies.Euro:
                    return "€";
                case Currencies.Pound:
                    return "£";
                case Currencies.Yuan:
                    return "¥";
                case Currencies.Points:
                    return "pts";
                case Currencies.PlayMoney:
                    return "PM";
                default:
                    throw new ArgumentOutOfRangeException(nameof(currency), currency, null);
            }
        }

        public static AmountUnits ToAmountUnits(this Currencies currency)
        {
            // Only Dollar, Euro and Pound have a unit here; Yuan, Points and PlayMoney fall to the
            // default and throw.
            switch (currency)
            {
                case Currencies.Dollar:
                    return AmountUnits.Dollar;
                case Currencies.Euro:
                    return AmountUnits.EUR;
                case Currencies.Pound:
                    return AmountUnits.GBP;
                default:
                    throw new ArgumentOutOfRangeException(nameof(currency), currency, null);
            }
        }

        /// <summary>
        /// Converts an amount between money currencies through the dollar, with the ratios set in
        /// ConfigCurrencies (dollars for one unit of the currency). Points and play money are not
        /// money, so an amount in or to them is returned unchanged.
        /// </summary>
        public static double ConvertCurrencies(this double amount, Currencies from, Currencies to)
        {
            // Returning early when either side is Points or PlayMoney keeps ToUsdRatio from being
            // called with them, where they would throw.
            if (from == to || !IsMoney(from) || !IsMoney(to))
                return amount;

            // The amount times the dollars per unit of from gives dollars, and dividing by the
            // dollars per unit of to gives the target amount. With a euro ratio of 1.1 and a pound
            // ratio of 1.25, 10 euros become 11 dollars, then 8.8 pounds.
            return amount * ToUsdRatio(from) / ToUsdRatio(to);
        }

        public static double ConvertCurrencies(this int amount, Currencies from, Currencies to)
        {
            return ((double)amount).ConvertCurrencies(from, to);
        }

        private static bool IsMoney(Currencies currency)
        {
            // Any member other than these two counts as money, so a new member reaches ToUsdRatio
            // and throws unless it gets a case there.
            return currency != Currencies.Points && currency != Currencies.PlayMoney;
        }

        private static double ToUsdRatio(Currencies currency)
        {
            switch (currency)
            {
                case Currencies.Dollar:
                    return 1;
                case Currencies.Euro:
                    return ConfigCurrencies.I.EuroToUsdRatio;
                case Currencies.Pound:
                    return ConfigCurrencies.I.PountToUsdRatio;
                case Currencies.Yuan:
                    return ConfigCurrencies.I.YuanToUSDRatio;
                default:
                    throw new ArgumentOutOfRangeException(nameof(currency), currency, null);
            }
        }
    }
}
