using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// A player of the players list with the winnings of all their hands and summaries.
    /// </summary>
    public class PlayerHandsData
    {
        public NicknameRoom Player;
        public PlayerWinningsSummary WinningsSummary { get; set; } = new PlayerWinningsSummary();

        /// <summary>
        /// The player's nickname, for views to bind to.
        /// </summary>
        public string Nickname => Player.Nickname;

        /// <summary>
        /// Cash and tournament hands together.
        /// </summary>
        public int HandsCount => WinningsSummary.CashWinData.HandsCount + WinningsSummary.TournamentsWinData.HandsCount;

        /// <summary>
        /// Merges the other entry's winnings of the same player into this one.
        /// </summary>
        public void Add(PlayerHandsData data)
        {
            WinningsSummary.Add(data.WinningsSummary);
        }

        public override string ToString() => Player.ToString();
    }
}
