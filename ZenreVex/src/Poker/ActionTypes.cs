namespace ZenreVex.Poker
{
    /// <summary>
    /// A player's action. Undefined is the zero value, for an action not yet set.
    /// </summary>
    public enum ActionTypes
    {
        Undefined,
        Fold,
        Check,
        Call,
        Bet,
        Raise,
        /// <summary>
        /// Counted as a call in statistics.
        /// </summary>
        CallBBV1
    }
}
