using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// The statistics a tournament summary is applied to, one player at a time.
    /// </summary>
    public interface IPsdForTournamentSummaryProvider
    {
        /// <summary>
        /// The player's statistics for change, created empty when the player has none.
        /// </summary>
        PlayerStatisticsData GetPsd(string nickname, Rooms room, long tournamentId);
    }
}
