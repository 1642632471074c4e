using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using ProtoBuf.Meta;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// A player's statistics: per game type option one StatData for each filter, the same for the
    /// hero's play against this player, winnings, tournament results and the hands report.
    /// </summary>
    [ProtoContract]
    public class PlayerStatisticsData
    {
        /// <summary>
        /// Keyed by game type option id.
        /// </summary>
        [ProtoMember(1)] public Dictionary<int, GameTypeStatData> GameTypeDatas = new Dictionary<int, GameTypeStatData>();

        [ProtoMember(2)] public PlayerWinningsSummary WinnningsSummary = new PlayerWinningsSummary();

        /// <summary>
        /// The hero's statistics in hands against this player, keyed by game type option id.
        /// </summary>
        [ProtoMember(3)] public Dictionary<int, GameTypeStatData> HerosGameTypeDatas = new Dictionary<int, GameTypeStatData>();

        [ProtoMember(4)] public PlayerTournamentSummaries TournamentSummaries = new PlayerTournamentSummaries();

        [ProtoMember(5)] public List<ReportHandData> ReportHandDatas = new List<ReportHandData>();

        [ProtoMember(6)] public int TotalHandsCount;

        /// <summary>
        /// Reads only the statistics by game type and the hands count of stored statistics, which
        /// is all range research needs; winnings, the hero's statistics, tournament results and
        /// the hands report are skipped.
        /// </summary>
        public static readonly TypeModel RangeReseachTypeModel = CreateRangeResearchTypeModel();

        /// <summary>
        /// Whose statistics these are; set by the cache that holds them, not saved.
        /// </summary>
        public NicknameRoom Player;

        /// <summary>
        /// Set when an auto-import changes these statistics; not saved.
        /// </summary>
        public bool IsChangedByAutoImport;

        /// <summary>
        /// Copies of stats that open views hold, kept up to date while hands are auto-imported;
        /// not saved.
        /// </summary>
        private readonly Dictionary<long, StatData> cachedStatDatas = new Dictionary<long, StatData>();

        private readonly Dictionary<long, StatData> cachedHerosStatDatas = new Dictionary<long, StatData>();

        /// <summary>
        /// The stat of the filter in the game type option, or null when the player has none.
        /// </summary>
        public StatData GetStatDataFull(int filterId, int gameTypeId)
        {
            return GetGameTypeDataFull(gameTypeId)?.GetStatData(filterId);
        }

        /// <summary>
        /// Null when the player has no hands in the game type option.
        /// </summary>
        public GameTypeStatData GetGameTypeDataFull(int gameTypeId)
        {
            GameTypeStatData data;
            return GameTypeDatas.TryGetValue(gameTypeId, out data) ? data : null;
        }

        /// <summary>
        /// The hero's statistics against this player in the game type option; null when they met
        /// in no hand of it.
        /// </summary>
        public GameTypeStatData GetHerosGameTypeDataFull(int gameTypeId)
        {
            GameTypeStatData data;
            return HerosGameTypeDatas.TryGetValue(gameTypeId, out data) ? data : null;
        }

        /// <summary>
        /// The player's hands in the game type option; 0 when he has none.
        /// </summary>
        public int GetHandsCount(int gameTypeId)
        {
            return GetGameTypeDataFull(gameTypeId)?.HandsCount ?? 0;
        }

        /// <summary>
        /// The hero's hands against this player in the game type option; 0 when there are none.
        /// </summary>
        public int GetHerosHandsCount(int gameTypeId)
        {
            return GetHerosGameTypeDataFull(gameTypeId)?.HandsCount ?? 0;
        }

        /// <summary>
        /// The id of the game type option the player has most hands in; 0 when he has no hands.
        /// </summary>
        public int GetMajorGameTypeId()
        {
            return GameTypeDatas.OrderByDescending(x => x.Value.HandsCount).Select(x => x.Key).FirstOrDefault();
        }

        /// <summary>
        /// Of the configured game types of tournaments (isTourney) or of cash games, the one the
        /// player has most hands in; null when he has no hands in any of them.
        /// </summary>
        public GameTypeOption GetMajorGameType(bool isTourney)
        {
            return GameTypeDatas.Where(x => x.Value.HandsCount > 0)
                .OrderByDescending(x => x.Value.HandsCount)
                .Select(x => ConfigGameTypes.I.FindGameType(x.Key))
                .FirstOrDefault(x => x?.GameType != null && x.GameType.IsTourney == isTourney);
        }

        public GameTypeStatData GetGameTypeDateOrCreate(int gameTypeId)
        {
            return GetOrCreate(GameTypeDatas, gameTypeId);
        }

        public GameTypeStatData GetHerosGameTypeDateOrCreate(int gameTypeId)
        {
            return GetOrCreate(HerosGameTypeDatas, gameTypeId);
        }

        public StatData GetFilterStatDataOrCreate(int filterId, int gameTypeId)
        {
            return GetGameTypeDateOrCreate(gameTypeId).GetStatDataOrCreate(filterId);
        }

        public StatData GetFilterStatDataOrCreateByShortId(int filterShortId, int gameTypeId)
        {
            return GetFilterStatDataOrCreate(filterShortId, gameTypeId);
        }

        public StatData GetHerosFilterStatDataOrCreate(int filterId, int gameTypeId)
        {
            return GetHerosGameTypeDateOrCreate(gameTypeId).GetStatDataOrCreate(filterId);
        }

        public void UpdateFilterStat(StatData statData, CheckFilterData checkData)
        {
            statData.Update(checkData);
        }

        public void UpdateCachedFilterStatData(int filterShortId, int gameTypeId, CheckFilterData checkData)
        {
            StatData statData;
            if (cachedStatDatas.TryGetValue(GetStatDataKey(filterShortId, gameTypeId), out statData))
                statData.Update(checkData);
        }

        public void UpdateCachedHerosFilterStatData(int filterId, int gameTypeId, CheckFilterData checkData)
        {
            StatData statData;
            if (cachedHerosStatDatas.TryGetValue(GetStatDataKey(filterId, gameTypeId), out statData))
                statData.Update(checkData);
        }

        public bool HasCashDatas()
        {
            return ReportHandDatas.Any(x => !x.IsTourney);
        }

        public bool HasTourneyDatas()
        {
            return ReportHandDatas.Any(x => x.IsTourney);
        }

        public void Add(ReportHandData reportHandData)
        {
            ReportHandDatas.Add(reportHandData);
        }

        public void IncrementCashWinData(PlayerStatisticsWinData winData)
        {
            WinnningsSummary.CashWinData.Add(winData);
        }

        private static long GetStatDataKey(int filterId, int gameTypeId)
        {
            return ((long)gameTypeId << 32) | (uint)filterId;
        }

        private static TypeModel CreateRangeResearchTypeModel()
        {
            var model = RuntimeTypeModel.Create();
            model.Add(typeof(PlayerStatisticsData), false)
                .Add(1, nameof(GameTypeDatas))
                .Add(6, nameof(TotalHandsCount));
            return model;
        }

        private static GameTypeStatData GetOrCreate(Dictionary<int, GameTypeStatData> datas, int gameTypeId)
        {
            GameTypeStatData data;
            if (!datas.TryGetValue(gameTypeId, out data))
                datas.Add(gameTypeId, data = new GameTypeStatData());
            return data;
        }
    }
}
