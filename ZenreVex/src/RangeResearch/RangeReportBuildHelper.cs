using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Database;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.RangeResearch
{
    /// <summary>
    /// The steps of building a range report: finding the players it researches and calculating
    /// its filters' stats from the built hands.
    /// </summary>
    public static class RangeReportBuildHelper
    {
        /// <summary>
        /// The players of the report's alias, or else of the players list, that are in the
        /// report's room, carry its colour marker, are regulars or fish as it asks, have basic
        /// stats in its ranges and meet its expression in its game type. Stops when cancelled.
        /// </summary>
        public static IEnumerable<NicknameRoom> FindPlayers(RangeReport report, CancellationToken cancellationToken, IRangeReportBuildObserver observer)
        {
            var gameType = ConfigGameTypes.I.GetGameTypeOrThrow(report.GameTypeOptionId);
            var players = report.AliasId != 0
                ? report.AliasId.GetEntityOrThrow<PlayerAlias>().GetPlayers().ToList()
                : Workflow.GetOrThrow<PlayersRepository>().GetAllPlayers().Select(x => x.Player).ToList();
            var baseStatsRepository = Workflow.GetOrThrow<PlayersBaseStatsRepository>();
            baseStatsRepository.WaitLoadingPlayers();
            var psdProvider = new PsdFromDatabaseProvider
            {
                IgnoreReportData = true,
                PsdProtoModel = PlayerStatisticsData.RangeReseachTypeModel
            };

            foreach (var player in players)
            {
                if (cancellationToken.IsCancellationRequested)
                    yield break;

                observer?.OnFindingPlayerProcessed();

                if (HitsPlayer(report, player, gameType, baseStatsRepository, psdProvider))
                {
                    observer?.OnPlayerFound();
                    yield return player;
                }
            }
        }

        /// <summary>
        /// The report's filters' stats, summed over the players (every player when hitsAllPlayers)
        /// in the built hands of the game type; a hand counts as the statistics build counts it,
        /// and hands the statistics build leaves out are left out. Stops when cancelled.
        /// </summary>
        public static GameTypeStatData CalculateStats(List<Filter> filters, bool hitsAllPlayers, HashSet<NicknameRoom> players, IRangeReportBuildObserver observer, GameTypeOption gameType, CancellationToken cancellationToken)
        {
            var result = new GameTypeStatData();
            var filtersGraph = new FiltersGraphBuilder(filters.Where(PreparedFiltersRepository.IsSupported).ToList()).BuildGraph();
            var filterGroups = Workflow.GetOrThrow<PreparedFiltersRepository>().GetFilterGroupsToImport(gameType.GameType);
            var buildStatsDataHelper = new BuildStatsDataHelper();
            var handIds = QueryExtensions.ExecuteQuery("SELECT hand_id FROM hands WHERE is_built ORDER BY hand_id", dr => dr.GetInt32(0));

            observer?.OnCalculatingStatsStarted();
            if (observer != null)
                observer.HandsToProcess = handIds.Count;

            foreach (Hand hand in handIds.ToHandsFromDatabase(true, true))
            {
                if (cancellationToken.IsCancellationRequested)
                    break;

                if (hand.GameTypeOption?.Id == gameType.Id && BuildsStats(hand))
                {
                    foreach (var playerData in buildStatsDataHelper.GetBuildStatsHandData(hand, filterGroups, filtersGraph).PlayerDatas)
                    {
                        if (!hitsAllPlayers && !players.Contains(playerData.Player))
                            continue;

                        foreach (var filterData in playerData.FilterDatas.Values)
                        {
                            result.GetStatDataOrCreate(filterData.FilterShortId).Update(filterData);
                            observer?.OnStatCaseOppsFound(filterData.HitCaseOpp.Case ? 1 : 0, filterData.HitCaseOpp.Opp ? 1 : 0);
                        }

                        result.IncrementHandsCount(1).IncrementAmountWon(playerData.AmountWon / hand.BBAmount);
                    }
                }

                if (observer != null)
                    observer.HandsProcessed++;
            }

            observer?.OnCalculatingStatsCompleted();

            return result;
        }

        private static bool HitsPlayer(RangeReport report, NicknameRoom player, GameTypeOption gameType, PlayersBaseStatsRepository baseStatsRepository, PsdFromDatabaseProvider psdProvider)
        {
            if (report.Room != null && player.Room != report.Room)
                return false;

            if (report.ColorMarkerId != Guid.Empty && Workflow.GetOrThrow<IColorMarkersProvider>().GetMarkerSetByUser(player)?.Id != report.ColorMarkerId)
                return false;

            // Asking for both regulars and fish, or for neither, keeps both.
            if (report.IsReg != report.IsFish && Workflow.GetOrThrow<IRegHelper>().IsReg(player.Nickname, player.Room, gameType) != report.IsReg)
                return false;

            if (!report.BaseStatsRange.Contains(baseStatsRepository.Get(player.Nickname, player.Room) ?? new BaseStats()))
                return false;

            if (string.IsNullOrWhiteSpace(report.Expression?.Value))
                return true;

            // An expression that cannot be evaluated keeps nobody.
            return ExpressionHelper.TryEvaluate(report.Expression, psdProvider.GetPsd(player)?.GetGameTypeDataFull(gameType.Id)) is bool hits && hits;
        }

        /// <summary>
        /// The hands the statistics build builds stats of (BuildStatsHelper.HandleHand).
        /// </summary>
        private static bool BuildsStats(Hand hand)
        {
            return BuildStatsHelper.IsLicensed(hand) && !hand.IsOmaha && !(hand.Currency == Currencies.PlayMoney && ConfigStatsBuilding.I.ExcludePlayMoneyHandsFromStats);
        }
    }
}
