using ZenreVex.Poker;

namespace ZenreVex.Live.Entities
{
    /// <summary>
    /// The board of a live hand, replaced as each street is dealt.
    /// </summary>
    public class BoardLive
    {
        /// <summary>
        /// Null until the flop is dealt.
        /// </summary>
        public Board Board;
    }
}
