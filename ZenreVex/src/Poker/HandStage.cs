namespace ZenreVex.Poker
{
    /// <summary>
    /// Preflop or any later street.
    /// </summary>
    public enum HandStage
    {
        Preflop,
        Postflop
    }
}
