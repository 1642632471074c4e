using System.Collections.Generic;
using System.Linq;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Hud.Entities
{
    /// <summary>
    /// The last showdown at a table: the board and the cards the villains showed, kept on the HUD
    /// until the next hand of the same game replaces it.
    /// </summary>
    public class ShowdownHudInfo
    {
        public Hand Hand;
        public Board Board;
        public List<ShowdownSeatHudInfo> SeatInfos;

        /// <summary>
        /// Null when no villain's cards are known in the hand.
        /// </summary>
        public static ShowdownHudInfo FromHand(Hand hand)
        {
            var shown = hand.Players.Where(x => !x.IsHero && x.IsCardsKnown).ToList();
            if (shown.Count == 0)
                return null;

            var equities = GetAllinEquities(hand);
            return new ShowdownHudInfo
            {
                Hand = hand,
                Board = hand.Board,
                SeatInfos = shown.Select(x => new ShowdownSeatHudInfo
                {
                    SeatNmb = x.SeatNmb,
                    Nickname = x.Nickname,
                    Cards = x.PocketCards,
                    AllinEquity = equities != null && equities.TryGetValue(x, out var equity) ? equity : (double?)null
                }).ToList()
            };
        }

        /// <summary>
        /// Each showdown player's chance to win the pot, in percent, on the board as it was when the
        /// last action was made; null when that board was complete or a showdown hand is unknown.
        /// </summary>
        private static Dictionary<PlayerInHand, double> GetAllinEquities(Hand hand)
        {
            var contesting = hand.Players.Where(x => x.WentToSd).ToList();
            if (contesting.Count < 2 || contesting.Any(x => !x.IsCardsKnown))
                return null;

            var lastActionStreet = hand.StreetDatas.LastOrDefault(x => x.Actions.Count > 0)?.Street ?? Streets.Preflop;
            var board = new List<Card>();
            for (var street = Streets.Flop; street <= lastActionStreet; street++)
                board.AddRange(hand.GetCardsOnStreet(street));
            if (board.Count >= 5)
                return null;

            // One pot that every showdown player put the same into: his expected share of it is
            // his equity.
            var pots = new SidePots(contesting.Select(x => 1D).ToList(), contesting.Select(x => true).ToList());
            var dead = hand.Players.Where(x => !x.WentToSd && x.IsCardsKnown).SelectMany(x => x.ListCards);
            var expected = AllInEquityCalculator.GetExpectedWinnings(pots, contesting.Select(x => x.PocketCards).ToList(), board, dead, hand.IsOmaha);

            var total = expected.Sum();
            return contesting.Select((x, i) => new { x, i }).ToDictionary(x => x.x, x => total > 0 ? expected[x.i] / total * 100D : 0D);
        }
    }
}
