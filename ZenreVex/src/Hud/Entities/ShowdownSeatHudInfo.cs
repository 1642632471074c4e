using ZenreVex.Poker;

namespace ZenreVex.Hud.Entities
{
    /// <summary>
    /// The cards one seat showed down in the last hand at a table, with the player's share of the
    /// pot when the hand went all-in before the river.
    /// </summary>
    public class ShowdownSeatHudInfo
    {
        public int SeatNmb;
        public string Nickname;
        public PocketCards Cards;

        /// <summary>
        /// In percent; null unless the board was dealt out after an all-in.
        /// </summary>
        public double? AllinEquity;
    }
}
