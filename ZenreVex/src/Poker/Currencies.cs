namespace ZenreVex.Poker
{
    /// <summary>
    /// Currency of a cash game or a tournament buy-in. Hand records keep the value in three bits,
    /// so there can be at most eight members; Dollar is zero.
    /// </summary>
    public enum Currencies
    {
        Dollar,
        Euro,
        Pound,
        Yuan,
        Points,
        PlayMoney
    }
}
