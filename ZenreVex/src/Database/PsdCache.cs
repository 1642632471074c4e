using System.Collections.Generic;
using System.Linq;
using Npgsql;
using NpgsqlTypes;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// The statistics of the players in memory, by player. A player not in memory is read from
    /// player_statistics the first time they are asked for; Save writes back the players handed
    /// out for change since the last save.
    /// </summary>
    public class PsdCache : IPsdForTournamentSummaryProvider, IPlayerStatisticsDataProvider
    {
        private readonly Dictionary<NicknameRoom, PlayerStatisticsData> items = new Dictionary<NicknameRoom, PlayerStatisticsData>();
        private readonly HashSet<NicknameRoom> changed = new HashSet<NicknameRoom>();

        /// <summary>
        /// The player's statistics for change, created empty the first time the player is asked
        /// for when none are stored; written by the next Save.
        /// </summary>
        public PlayerStatisticsData GetItem(NicknameRoom player)
        {
            lock (items)
            {
                var psd = GetPsd(player);
                if (psd == null)
                    items.Add(player, psd = new PlayerStatisticsData { Player = player });
                changed.Add(player);
                return psd;
            }
        }

        /// <summary>
        /// Null for a player with no statistics, in memory or stored.
        /// </summary>
        public PlayerStatisticsData GetPsd(NicknameRoom player)
        {
            lock (items)
            {
                if (items.TryGetValue(player, out var psd))
                    return psd;

                psd = Load(player);
                if (psd != null)
                {
                    psd.Player = player;
                    items.Add(player, psd);
                }
                return psd;
            }
        }

        /// <summary>
        /// The player's statistics for change, as GetItem.
        /// </summary>
        public PlayerStatisticsData GetPsd(string nickname, Rooms room, long tournamentId)
        {
            return GetItem(nickname.ToNicknameRoom(room));
        }

        /// <summary>
        /// Null for a player with no statistics in memory; nothing is read or created.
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

        /// <summary>
        /// Writes the statistics of every player handed out by GetItem since the last save to
        /// player_statistics, and their winnings to player_pdi, where the players list reads them.
        /// </summary>
        public void Save()
        {
            List<KeyValuePair<NicknameRoom, PlayerStatisticsData>> toSave;
            lock (items)
            {
                toSave = changed.Select(x => new KeyValuePair<NicknameRoom, PlayerStatisticsData>(x, items[x])).ToList();
                changed.Clear();
            }

            foreach (var item in toSave)
            {
                byte[] data, winnings;
                lock (item.Value)
                {
                    data = ProtoHelper.SerializeToBytes(item.Value);
                    winnings = ProtoHelper.SerializeToBytes(item.Value.WinnningsSummary);
                }

                // The player's winnings rows are replaced by one holding the whole summary.
                QueryExtensions.ExecuteNonQuery(
                    "INSERT INTO player_statistics (room_id, nickname, data) VALUES (:room, :nickname, :data) " +
                    "ON CONFLICT (room_id, nickname) DO UPDATE SET data = EXCLUDED.data; " +
                    "DELETE FROM player_pdi WHERE room_id = :room AND nickname = :nickname; " +
                    "INSERT INTO player_pdi (room_id, nickname, winnings_summary) VALUES (:room, :nickname, :winnings)",
                    new NpgsqlParameter("room", NpgsqlDbType.Smallint) { Value = (short)item.Key.Room },
                    new NpgsqlParameter("nickname", NpgsqlDbType.Text) { Value = item.Key.Nickname },
                    new NpgsqlParameter("data", NpgsqlDbType.Bytea) { Value = data },
                    new NpgsqlParameter("winnings", NpgsqlDbType.Bytea) { Value = winnings });
            }
        }

        /// <summary>
        /// Forgets the players in memory, unsaved changes included; the stored statistics stay.
        /// </summary>
        public void Clear()
        {
            lock (items)
            {
                items.Clear();
                changed.Clear();
            }
        }

        private static PlayerStatisticsData Load(NicknameRoom player)
        {
            return QueryExtensions.ExecuteQuery(
                "SELECT data FROM player_statistics WHERE room_id = :room AND nickname = :nickname",
                dr => ProtoHelper.Deserialize<PlayerStatisticsData>((byte[])dr[0]),
                new NpgsqlParameter("room", NpgsqlDbType.Smallint) { Value = (short)player.Room },
                new NpgsqlParameter("nickname", NpgsqlDbType.Text) { Value = player.Nickname }).FirstOrDefault();
        }
    }
}
