using ProtoBuf;
using ZenreVex.Config;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// A player's cash and tournament winnings; stored protobuf-serialized in player_pdi.
    /// </summary>
    [ProtoContract]
    public class PlayerWinningsSummary
    {
        [ProtoMember(1)] public PlayerStatisticsWinData CashWinData { get; set; } = new PlayerStatisticsWinData();
        [ProtoMember(2)] public TournamentsWinData TournamentsWinData { get; set; } = new TournamentsWinData();

        public void Add(PlayerWinningsSummary summary)
        {
            CashWinData.Add(summary.CashWinData);
            TournamentsWinData.Add(summary.TournamentsWinData);
        }

        /// <summary>
        /// What one hand adds for the player: cash winnings for a cash hand; for a tournament
        /// hand the hand itself, rebuys, bounties and, when the player left the tournament in it,
        /// the finish.
        /// </summary>
        public static PlayerWinningsSummary FromPlayerInHand(PlayerInHand player, Hand hand)
        {
            var summary = new PlayerWinningsSummary();
            var mainCurrency = ConfigCurrencies.I.MainCurrency;

            if (!hand.IsTourney)
            {
                summary.CashWinData = new PlayerStatisticsWinData
                {
                    NetWon = player.AmountWonInHand.ConvertCurrencies(hand.Currency, mainCurrency),
                    AllinEv = (player.AmountWonInHand + player.AllInEvDiff).ConvertCurrencies(hand.Currency, mainCurrency),
                    NetWonInBB = player.AmountWonInHand / hand.BBAmount,
                    AllinEvInBB = (player.AmountWonInHand + player.AllInEvDiff) / hand.BBAmount,
                    HandsCount = 1
                };
                return summary;
            }

            var winData = summary.TournamentsWinData;
            winData.HandsCount = 1;
            var currency = hand.TournamentInfo?.Currency ?? hand.Currency;
            var buyIn = (hand.TournamentInfo?.BuyInWithRake ?? 0d).ConvertCurrencies(currency, mainCurrency);

            if (player.TournamentInfo.DidRebuy)
                winData.OnDidRebuy(player.TournamentInfo.RebuyAmount.ConvertCurrencies(currency, mainCurrency), player.TournamentInfo.RebuysCount);

            if (player.TournamentInfo.Bounty > 0d)
                winData.AddBounty(player.TournamentInfo.Bounty.ConvertCurrencies(currency, mainCurrency), buyIn);

            if (player.TournamentInfo.LeftTournament)
                winData.OnFinishedTournament(player.TournamentInfo.Prize.ConvertCurrencies(currency, mainCurrency),
                    currency == Currencies.Points ? 0d : buyIn);

            return summary;
        }

        /// <summary>
        /// The finish of one player as a tournament summary reports it; the cost is the buy-in
        /// with rake times the entries.
        /// </summary>
        public static PlayerWinningsSummary FromTournamentSummary(PlayerTournamentSummaryParseData player, TournamentSummaryParseData summary)
        {
            var result = new PlayerWinningsSummary();
            var mainCurrency = result.TournamentsWinData.Currency;
            result.TournamentsWinData.OnFinishedTournament(player.Prize.ConvertCurrencies(summary.Currency, mainCurrency),
                summary.BuyInWithRake.ConvertCurrencies(summary.Currency, mainCurrency) * player.EntriesCount);
            return result;
        }
    }
}
