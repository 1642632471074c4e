namespace ZenreVex.Poker
{
    /// <summary>
    /// The preflop action a player faced. Hand records keep the value in four bits.
    /// </summary>
    public enum PreflopActionFacing
    {
        Unopened,
        Limpers,
        Raise,
        ThreeBet,
        FourBetPlus
    }
}
