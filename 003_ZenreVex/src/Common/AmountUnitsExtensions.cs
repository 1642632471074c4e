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
    }
}
