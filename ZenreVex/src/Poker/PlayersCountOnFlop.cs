namespace ZenreVex.Poker
{
    /// <summary>
    /// How many players saw the flop, grouped. Hand records keep the value in two bits.
    /// </summary>
    public enum PlayersCountOnFlop
    {
        NoFlop,
        HeadsUp,
        ThreeWay,
        FourOrMore
    }
}
