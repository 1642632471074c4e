namespace ZenreVex.Common
{
    public static class AmountUnitsExtensions
    {
        /// <summary>
        /// True for the money units; chips and big blinds are not currencies.
        /// </summary>
        public static bool IsCurrency(this AmountUnits units)
        {
            return units == AmountUnits.Dollar || units == AmountUnits.EUR || units == AmountUnits.GBP;
        }

        public static string ToAbbreviation(this AmountUnits units)
        {
            switch (units)
            {
                case AmountUnits.Dollar:
                    return "$";
                case AmountUnits.EUR:
                    return "€";
                case AmountUnits.GBP:
                    return "£";
                case AmountUnits.Chip:
                    return "Chips";
                default:
                    return "BB";
            }
        }

        /// <summary>
        /// The currency of a money unit; chips and big blinds have none.
        /// </summary>
        public static Poker.Currencies? ToCurrency(this AmountUnits units)
        {
            switch (units)
            {
                case AmountUnits.Dollar:
                    return Poker.Currencies.Dollar;
                case AmountUnits.EUR:
                    return Poker.Currencies.Euro;
                case AmountUnits.GBP:
                    return Poker.Currencies.Pound;
                default:
                    return null;
            }
        }
    }
}
