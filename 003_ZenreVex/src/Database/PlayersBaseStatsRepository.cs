using System.Collections.Generic;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// Base stats of every player seen, by nickname and room.
    /// </summary>
    public class PlayersBaseStatsRepository
    {
        private readonly Dictionary<(string, Rooms), BaseStats> stats = new Dictionary<(string, Rooms), BaseStats>();

        /// <summary>
        /// Null for a player with no hands yet.
        /// </summary>
        public BaseStats Get(string nickname, Rooms room)
        {
            lock (stats)
                return stats.TryGetValue((nickname, room), out var baseStats) ? baseStats : null;
        }

        public void UpdateBaseStats(string nickname, Rooms room, bool didVpip, bool didPfr, bool hadVpipOpp)
        {
            lock (stats)
            {
                if (!stats.TryGetValue((nickname, room), out var baseStats))
                    stats.Add((nickname, room), baseStats = new BaseStats());
                if (hadVpipOpp)
                    baseStats.VpipOpportunities++;
                if (didVpip)
                    baseStats.VpipCount++;
                if (didPfr)
                    baseStats.PfrCount++;
            }
        }
    }
}
