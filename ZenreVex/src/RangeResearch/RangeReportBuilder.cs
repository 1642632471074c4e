/*
 * Builds the in-memory result of a range report. It first deletes any stored result for the report
 * id through the registered IRangeResearchDbService, then collects the matching players, then
 * fills the stat data by one of three routes. The observer may be null; it is told when the player
 * search and the data loading start and end. The result field is reassigned at the start of each
 * build and is returned at its end.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.RangeResearch
{
    public class RangeReportBuilder
    {
        private readonly IRangeReportBuildObserver observer;

        private RangeReportResultData result;

        public RangeReportBuilder(IRangeReportBuildObserver observer)
        {
            this.observer = observer;
        }

        /// <summary>
        /// Runs BuildReport on a task from the default factory; the token goes only to BuildReport,
        /// not to StartNew, so cancellation is checked inside the build.
        /// </summary>
        public async Task<RangeReportResultData> BuildReportAsync(RangeReport report, CancellationToken cancellationToken)
        {
            return await Task.Factory.StartNew(() => BuildReport(report, cancellationToken));
        }

        public RangeReportResultData BuildReport(RangeReport report, CancellationToken cancellationToken)
        {
            if (report == null)
            {
                throw new ArgumentNullException(nameof(report));
            }

            Workflow.Get<IRangeResearchDbService>().DeleteReport(report.Id);

            result = new RangeReportResultData();

            // An unknown game type option ends the build with an empty result; the stored report
            // has already been deleted by then.
            if (ConfigGameTypes.I.FindGameType(report.GameTypeOptionId) == null)
            {
                LogSessions.RangeResearch.LogErrorUnqiue("GameTypeOption not found in RangeReportBuilder.BuildReport");
                return result;
            }
            
            observer?.OnFindingPlayersStarted();
            
            foreach (var nicknameRoom in RangeReportBuildHelper.FindPlayers(report, cancellationToken, observer).EnumerateCatch(LogSessions.RangeResearch))
            {
                // After cancellation the loop keeps draining the sequence but adds no more
                // players.
                if (cancellationToken.IsCancellationRequested)
                {
                    continue;
                }
                
                result.FoundPlayers.Add(nicknameRoom);
            }

            observer?.OnFindingPlayersCompleted();

            if (report.HasStatsToCalculate)
            {
                // Stats are calculated over all players, with a null player set, or over the found
                // players only, passed as a hash set.
                result.Data = RangeReportBuildHelper.CalculateStats(report.StatsToCalculate.ToList(), report.HitsAllPlayers(),
                    report.HitsAllPlayers() ? null : result.FoundPlayers.ToHashSet(), observer, ConfigGameTypes.I.GetGameTypeOrThrow(report.GameTypeOptionId), cancellationToken);
            }
            else if (report.IsCustomFilterReport || report.IsCustomPopupReport)
            {
                //No need to calculate stats - custom stat mode by default show data even without filter, so no need to calc anything
                result.Data = new GameTypeStatData();

                LogSessions.RangeResearch.LogWarning("Trying to build range research report for custom popup without any stat in it.");
            }
            else
            {
                // With no stats and no custom filter or popup, the stored data of each found
                // player for the game type is loaded and merged.
                observer?.OnLoadingDataStarted();
                //Player stats
                result.Data = new RangeResearchDbServiceOnlyPlayers().GetReportData(result.FoundPlayers, observer, report.GameTypeOptionId, cancellationToken);
                observer?.OnLoadingDataCompleted();
            }

            return result;
        }
    }
}
