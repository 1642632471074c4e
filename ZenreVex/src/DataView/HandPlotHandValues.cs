namespace ZenreVex.DataView
{
    /// <summary>
    /// Category of a shown-down hand, in CardsRanker's order; the names are the HandPlot resource
    /// keys.
    /// </summary>
    public enum HandPlotHandValues
    {
        HighCard,
        Pair,
        TwoPair,
        Trips,
        Straight,
        Flush,
        FullHouse,
        Quads,
        StraightFlush,
    }
}
