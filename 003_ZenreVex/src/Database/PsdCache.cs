using System.Collections.Generic;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// The statistics of the players in memory, by player.
    /// </summary>
    public class PsdCache
    {
        private readonly Dictionary<NicknameRoom, PlayerStatisticsData> items = new Dictionary<NicknameRoom, PlayerStatisticsData>();

        /// <summary>
        /// The player's statistics, created empty the first time the player is asked for.
        /// </summary>
        public PlayerStatisticsData GetItem(NicknameRoom player)
        {
            lock (items)
            {
                if (!items.TryGetValue(player, out var psd))
                    items.Add(player, psd = new PlayerStatisticsData());
                return psd;
            }
        }

        /// <summary>
        /// Null for a player with no statistics in memory.
        /// </summary>
        public PlayerStatisticsData GetPsd(NicknameRoom player)
        {
            lock (items)
                return items.TryGetValue(player, out var psd) ? psd : null;
        }

        /// <summary>
        /// Null for a player with no statistics in memory; nothing is created.
        /// </summary>
        public PlayerStatisticsData FindItem(NicknameRoom player)
        {
            lock (items)
                return items.TryGetValue(player, out var psd) ? psd : null;
        }

        /// <summary>
        /// True once an auto-import has changed the statistics of any player in memory.
        /// </summary>
        public bool HasChangedAfterAutoImport()
        {
            lock (items)
            {
                foreach (var psd in items.Values)
                    if (psd.IsChangedByAutoImport)
                        return true;
                return false;
            }
        }
    }
}
