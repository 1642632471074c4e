namespace ZenreVex.Poker.Entities
{
    /// <summary>
    /// A named group of starting hands the preflop diagram totals its hands by.
    /// </summary>
    public class PreflopRangeGroup
    {
    }
}
