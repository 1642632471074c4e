/*
 * Builds the serializable hand plot data from a processed Hand. FromHand copies the history text,
 * game type and currency, and turns each street into a StreetHandPlotInfo. It then adds a result
 * for each player who went to showdown or won, ranking known cards against the final board. The
 * protobuf member numbers fix the serialized layout.
 */
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// What the hand plot shows of a processed hand: its streets, the players who went to
    /// showdown or won, and its history text for the text, copy and link buttons.
    /// </summary>
    [ProtoContract]
    public class HandPlotInfo
    {
        [ProtoMember(1)]
        public string HandHistory;

        [ProtoMember(2)]
        public HandPlotGameType GameType;

        [ProtoMember(3)]
        public Currencies Currency;

        [ProtoMember(4)]
        public List<StreetHandPlotInfo> StreetInfos;

        [ProtoMember(5)]
        public ShowdownHandPlotInfo Showdown;

        public static HandPlotInfo FromHand(Hand hand)
        {
            var info = new HandPlotInfo
            {
                HandHistory = hand.HHString,
                GameType = new HandPlotGameType { BBAmount = hand.BBAmount, IsTourney = hand.IsTourney },
                Currency = hand.Currency,
                StreetInfos = hand.StreetDatas.Select(StreetHandPlotInfo.FromStreetData).ToList(),
                Showdown = new ShowdownHandPlotInfo { HasShowdown = hand.Players.Any(x => x.WentToSd) },
            };

            // The last street's board is the fullest one. A hand with no streets gets an empty
            // board, so no ranking is tried.
            List<Card> board = hand.StreetDatas.LastOrDefault()?.BoardCards ?? new List<Card>();
            // Winners are listed even without a showdown, so a pot won because everyone else
            // folded still shows its winner while HasShowdown stays false.
            foreach (PlayerInHand player in hand.Players.Where(x => x.WentToSd || x.IsWinner))
            {
                var result = new PlayerResultHandPlotInfo
                {
                    Nickname = player.Nickname,
                    IsWinner = player.IsWinner,
                    AmountWon = player.AmountWonInHand,
                };
                if (player.IsCardsKnown)
                {
                    result.PocketCards = string.Concat(player.PocketCards.ListCards.Select(x => x.Abbreviation));
                    // Ranking needs at least three board cards; with fewer, HandValue is left as
                    // the new result has it.
                    if (board.Count >= 3)
                    {
                        int rank = hand.IsOmaha ? CardsRanker.RankOmaha(player.PocketCards.ListCards, board) : CardsRanker.RankHoldem(player.PocketCards.ListCards, board);
                        // The bits from 20 up hold the category. A rank that gives 1 when shifted
                        // right by 20 becomes Pair, and one that gives 8 becomes StraightFlush.
                        result.HandValue = (HandPlotHandValues)(rank >> 20);
                    }
                }
                info.Showdown.PlayerResults.Add(result);
            }
            return info;
        }
    }
}
