using System.Collections.Generic;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// A player's statistics: one StatData for each filter in each game type option, and winnings.
    /// </summary>
    [ProtoContract]
    public class PlayerStatisticsData
    {
        /// <summary>
        /// Keyed by GetStatDataKey(filterId, gameTypeId).
        /// </summary>
        [ProtoMember(1)] public Dictionary<long, StatData> StatDatas = new Dictionary<long, StatData>();

        [ProtoMember(2)] public PlayerWinningsSummary WinnningsSummary = new PlayerWinningsSummary();

        /// <summary>
        /// Set when an auto-import changes these statistics; not saved.
        /// </summary>
        public bool IsChangedByAutoImport;

        /// <summary>
        /// The stat of the filter in the game type option, or null when the player has none.
        /// </summary>
        public StatData GetStatDataFull(int filterId, int gameTypeId)
        {
            StatData statData;
            return StatDatas.TryGetValue(GetStatDataKey(filterId, gameTypeId), out statData) ? statData : null;
        }

        public static long GetStatDataKey(int filterId, int gameTypeId)
        {
            return ((long)gameTypeId << 32) | (uint)filterId;
        }
    }
}
