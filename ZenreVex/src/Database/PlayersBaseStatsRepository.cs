/*
 * Keeps VPIP, PFR and limp counts per nickname and room in memory, shared under a lock by readers,
 * the hand processing that updates them, the one-time load and the flush. The saved counts are
 * loaded once in the background and added onto whatever was counted before they arrived, so no
 * count is lost to the order of loading and updating. Each updated key is marked as changed; a
 * flush copies those players, clears the marks and upserts the copies in one transaction.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Npgsql;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// Base stats of every player seen, by nickname and room. WaitLoadingPlayers reads them from
    /// player_base_stats once; FlushChanges writes the players changed since back to it.
    /// </summary>
    public class PlayersBaseStatsRepository
    {
        /// <summary>
        /// The key is (nickname, room); the same nickname in two rooms is two players.
        /// </summary>
        private readonly Dictionary<(string, Rooms), BaseStats> stats = new Dictionary<(string, Rooms), BaseStats>();
        /// <summary>
        /// Keys updated since the last flush; loaded rows alone are not added here, so they are not
        /// written back.
        /// </summary>
        private readonly HashSet<(string, Rooms)> changed = new HashSet<(string, Rooms)>();
        private readonly object loadLock = new object();
        private Task loading;

        /// <summary>
        /// Whether the stats saved in the database have been loaded.
        /// </summary>
        public bool IsLoaded => loading?.Status == TaskStatus.RanToCompletion;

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
            // The limp opportunity and limp counts are left as they are.
            UpdateBaseStats(nickname, room, didVpip, didPfr, hadVpipOpp, false, false);
        }

        public void UpdateBaseStats(string nickname, Rooms room, bool didVpip, bool didPfr, bool hadVpipOpp, bool didLimp, bool hadLimpOpp)
        {
            lock (stats)
            {
                // A player's first hand creates zeroed stats, which the increments below then
                // start from.
                if (!stats.TryGetValue((nickname, room), out var baseStats))
                    stats.Add((nickname, room), baseStats = new BaseStats());
                if (hadVpipOpp)
                    baseStats.VpipOpportunities++;
                if (didVpip)
                    baseStats.VpipCount++;
                if (didPfr)
                    baseStats.PfrCount++;
                if (hadLimpOpp)
                    baseStats.LimpOpportunities++;
                if (didLimp)
                    baseStats.LimpCount++;
                changed.Add((nickname, room));
            }
        }

        /// <summary>
        /// Blocks until the stats saved in the database are loaded; the first call loads them, and
        /// counts made before add to the loaded ones.
        /// </summary>
        public void WaitLoadingPlayers()
        {
            lock (loadLock)
            {
                // Only the first call starts the load; waiting happens outside the lock so callers
                // can wait on the same task together. A load that throws leaves the task faulted,
                // so this and later calls throw its exception wrapped in an AggregateException.
                if (loading == null)
                    loading = Task.Run(() => Load());
            }

            loading.Wait();
        }

        private void Load()
        {
            // The query runs outside the stats lock, so updates keep being counted while it reads.
            var rows = "SELECT nickname, room_id, vpip_opportunities, vpip_count, pfr_count, limp_opportunities, limp_count FROM player_base_stats"
                .ExecuteQuery(reader => (Key: (reader.GetString(0), (Rooms)reader.GetInt16(1)), Stats: new BaseStats
                {
                    VpipOpportunities = reader.GetInt32(2),
                    VpipCount = reader.GetInt32(3),
                    PfrCount = reader.GetInt32(4),
                    LimpOpportunities = reader.GetInt32(5),
                    LimpCount = reader.GetInt32(6),
                }));

            lock (stats)
            {
                foreach (var row in rows)
                {
                    // A player counted before the load gets the saved counts added: 3 VPIP
                    // opportunities counted plus 10 saved gives 13. That player stays marked as
                    // changed, so the next flush writes 13.
                    if (stats.TryGetValue(row.Key, out var counted))
                    {
                        counted.VpipOpportunities += row.Stats.VpipOpportunities;
                        counted.VpipCount += row.Stats.VpipCount;
                        counted.PfrCount += row.Stats.PfrCount;
                        counted.LimpOpportunities += row.Stats.LimpOpportunities;
                        counted.LimpCount += row.Stats.LimpCount;
                    }
                    else
                    {
                        stats.Add(row.Key, row.Stats);
                    }
                }
            }
        }

        /// <summary>
        /// Saves the players whose stats changed since the last flush; the saved stats are loaded
        /// first, so the counts written include them.
        /// </summary>
        public void FlushChanges()
        {
            // The upsert overwrites the saved row, so writing before the load would replace the
            // saved counts with only those counted in this run.
            WaitLoadingPlayers();

            List<(string Nickname, Rooms Room, BaseStats Stats)> toSave;
            lock (stats)
            {
                toSave = new List<(string, Rooms, BaseStats)>();
                foreach (var key in changed)
                {
                    var s = stats[key];
                    // Copies are taken under the lock, so updates made during the database write
                    // stay out of this batch and are marked for the next flush.
                    toSave.Add((key.Item1, key.Item2, new BaseStats
                    {
                        VpipOpportunities = s.VpipOpportunities,
                        VpipCount = s.VpipCount,
                        PfrCount = s.PfrCount,
                        LimpOpportunities = s.LimpOpportunities,
                        LimpCount = s.LimpCount,
                    }));
                }
                changed.Clear();
            }

            if (toSave.Count == 0)
                return;

            using (var connection = ConnectionProvider.OpenConnection())
            using (var transaction = connection.BeginTransaction())
            {
                foreach (var player in toSave)
                {
                    // ON CONFLICT (room_id, nickname) needs a unique constraint on those two
                    // columns; a player already saved gets all five counts replaced by these
                    // totals.
                    using (var command = new NpgsqlCommand(
                        @"INSERT INTO player_base_stats (nickname, room_id, vpip_opportunities, vpip_count, pfr_count, limp_opportunities, limp_count)
VALUES (:nickname, :room_id, :vpip_opportunities, :vpip_count, :pfr_count, :limp_opportunities, :limp_count)
ON CONFLICT (room_id, nickname) DO UPDATE SET vpip_opportunities = EXCLUDED.vpip_opportunities, vpip_count = EXCLUDED.vpip_count,
pfr_count = EXCLUDED.pfr_count, limp_opportunities = EXCLUDED.limp_opportunities, limp_count = EXCLUDED.limp_count", connection, transaction))
                    {
                        command.Parameters.AddWithValue("nickname", player.Nickname);
                        // The room goes in as a short, the same type Load reads back with
                        // GetInt16.
                        command.Parameters.AddWithValue("room_id", (short)player.Room);
                        command.Parameters.AddWithValue("vpip_opportunities", player.Stats.VpipOpportunities);
                        command.Parameters.AddWithValue("vpip_count", player.Stats.VpipCount);
                        command.Parameters.AddWithValue("pfr_count", player.Stats.PfrCount);
                        command.Parameters.AddWithValue("limp_opportunities", player.Stats.LimpOpportunities);
                        command.Parameters.AddWithValue("limp_count", player.Stats.LimpCount);
                        command.ExecuteNonQuery();
                    }
                }

                // All players of the batch are saved together or, when a command throws before
                // this, none of them are.
                transaction.Commit();
            }
        }
    }
}
