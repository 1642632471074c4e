using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// Players' statistics over all their stored hands.
    /// </summary>
    public interface IPlayerStatisticsDataProvider
    {
        /// <summary>
        /// Null for a player with no statistics.
        /// </summary>
        PlayerStatisticsData GetPsd(NicknameRoom player);
    }
}
