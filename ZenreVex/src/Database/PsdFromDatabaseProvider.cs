using System.IO;
using System.Linq;
using Npgsql;
using NpgsqlTypes;
using ProtoBuf.Meta;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// Reads a player's stored statistics straight from player_statistics, past the statistics
    /// cache, with the protobuf model given.
    /// </summary>
    public class PsdFromDatabaseProvider
    {
        /// <summary>
        /// The player's hands report is left out of the statistics given.
        /// </summary>
        public bool IgnoreReportData;

        public TypeModel PsdProtoModel = RuntimeTypeModel.Default;

        /// <summary>
        /// Null for a player with no stored statistics.
        /// </summary>
        public PlayerStatisticsData GetPsd(NicknameRoom player)
        {
            var psd = QueryExtensions.ExecuteQuery(
                "SELECT data FROM player_statistics WHERE room_id = :room AND nickname = :nickname",
                dr => Deserialize((byte[])dr[0]),
                new NpgsqlParameter("room", NpgsqlDbType.Smallint) { Value = (short)player.Room },
                new NpgsqlParameter("nickname", NpgsqlDbType.Text) { Value = player.Nickname }).FirstOrDefault();

            if (psd != null)
            {
                psd.Player = player;
                if (IgnoreReportData)
                    psd.ReportHandDatas.Clear();
            }

            return psd;
        }

        private PlayerStatisticsData Deserialize(byte[] data)
        {
            using (var stream = new MemoryStream(data))
                return (PlayerStatisticsData)PsdProtoModel.Deserialize(stream, null, typeof(PlayerStatisticsData));
        }
    }
}
