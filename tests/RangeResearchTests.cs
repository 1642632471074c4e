/*
 * Builds range research reports over three hands loaded into a DatabaseTests fixture and reads
 * them back through IRangeResearchDbService. The constructor installs the WPF types and puts a
 * cash game type with id 81 first in the global game types; Dispose takes it out again, clears any
 * PsdCache and disposes the database. BuildStats must run before Build, because Build reads the
 * player count from the repository that BuildStats reloads. Build saves each result, so the tests
 * read it back from the reports table.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.RangeResearch;
using Xunit;

namespace CalsaLia.Tests
{
    /// <summary>
    /// Range research reports built over the statistics and hands of a DatabaseTests fixture and
    /// kept in its reports table.
    /// </summary>
    public class RangeResearchTests : IDisposable
    {
        readonly DatabaseTests database = new DatabaseTests();
        /// <summary>
        /// Matches cash games with big blinds of 0 to 1 and 2 to 10 players and seats. Reports
        /// refer to it by id 81.
        /// </summary>
        readonly GameTypeOption cash = new GameTypeOption
        {
            Id = 81,
            GameType = new GameType { IsCash = true, BBAmountRange = new Range(0, 1), PlayersInHandRange = new Range(2, 10), TableSizeRange = new Range(2, 10) }
        };

        public RangeResearchTests()
        {
            WpfTypesUnderMono.Install();
            ConfigGameTypes.I.GameTypes.Insert(0, cash);
        }

        public void Dispose()
        {
            Workflow.Get<PsdCache>()?.Clear();
            ConfigGameTypes.I.GameTypes.Remove(cash);
            database.Dispose();
        }

        async Task BuildStats()
        {
            await database.BuildStats(DatabaseTests.Hand(1001), DatabaseTests.Hand(1002), DatabaseTests.Hand(1003));
            Workflow.Get<PlayersRepository>().Reload();
            new RangeResearchModule().Init();
        }

        async Task<RangeReportResult> Build(RangeReport report)
        {
            // The observer starts from the repository's player count and gathers the counts that
            // go into the header.
            var observer = new RangeReportBuildObserver(Workflow.Get<PlayersRepository>().PlayersCount);
            var data = await new RangeReportBuilder(observer).BuildReportAsync(report, CancellationToken.None);
            var result = new RangeReportResult
            {
                Data = data,
                Header = new RangeReportResultHeader(report, data.PlayersFound, observer.PlayersProcessedWhileFinding, observer.LoadedPlayers, observer.HandsProcessed, DateTime.Now)
            };
            Workflow.Get<IRangeResearchDbService>().SaveReport(result);
            return result;
        }

        [Fact]
        public async Task AReportOfTheLoosePlayersSumsTheirStatisticsAndIsReadBackFromTheReportsTable()
        {
            await BuildStats();
            await Build(new RangeReport { Id = 7, Name = "Loose", GameTypeOptionId = cash.Id, BaseStatsRange = { VpipRange = new Range(50, 100) } });

            var service = Workflow.Get<IRangeResearchDbService>();
            var header = service.GetReportHeader(7);
            var data = service.GetReportData(7, cash.Id, null);

            // Of the three players processed, only Ann has a VPIP between 50 and 100.
            Assert.Equal((1, 3, 1), (header.PlayersFound, header.PlayersProcessed, header.PlayersLoaded));
            Assert.Equal("Loose", header.Report.Name);
            Assert.Equal(new[] { "Ann" }, data.FoundPlayers.Select(x => x.Nickname));
            // Ann's statistic 1 has 3 cases in 3 opportunities over her 3 hands.
            Assert.Equal((3, 3, 3), (data.Data.GetStatData(1).Cases, data.Data.GetStatData(1).Opportunities, data.Data.HandsCount));
            Assert.Single(service.GetAllReportHeaders());
        }

        [Fact]
        public async Task ACustomFilterReportCountsTheFilterInTheHandsOfEveryPlayer()
        {
            await BuildStats();
            var result = await Build(new RangeReport { Id = 8, Name = "VPIP", GameTypeOptionId = cash.Id, CustomFilter = 1.GetEntity<Filter>() });

            Assert.Equal(3, result.Header.PlayersFound);
            Assert.Equal(3, result.Header.HandsProcessed);
            var stat = Workflow.Get<IRangeResearchDbService>().GetReportData(8, cash.Id, null).Data.GetStatData(1);
            // The three players found give nine opportunities, three of which hit the filter.
            Assert.Equal((3, 9), (stat.Cases, stat.Opportunities));
        }
    }
}
