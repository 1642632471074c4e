namespace ZenreVex.Common
{
    /// <summary>
    /// Unit an amount is shown in: a money currency, tournament chips or big blinds.
    /// </summary>
    public enum AmountUnits
    {
        Dollar,
        EUR,
        GBP,
        Chip,
        BigBlind
    }
}
