namespace ZenreVex.Poker
{
    /// <summary>
    /// Made-hand ranks, weakest first, so a larger value is a stronger hand (see
    /// PokerHandsExtensions).
    /// </summary>
    public enum PokerHands
    {
    }
}
