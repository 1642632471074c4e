namespace ZenreVex.Poker.Entities
{
    /// <summary>
    /// One cell of the 13x13 Hold'em starting-hand grid.
    /// </summary>
    public class PreflopRangeCellHoldem
    {
    }
}
