using ZenreVex.ParseAndProcess;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// A hand of the replayer's list: its final pot, whether it went to showdown and how the hero
    /// did, with the player the replayer puts on the preferred seat.
    /// </summary>
    public class ReplayerHandListItem
    {
        public Hand Hand { get; set; }

        public double FinalPot { get; set; }

        public bool HasShowdown { get; set; }

        public bool HeroDidVpip { get; set; }

        public double HeroAmountWon { get; set; }

        /// <summary>
        /// Null for the hero.
        /// </summary>
        public PlayerInHand FocusedPlayer { get; set; }
    }
}
