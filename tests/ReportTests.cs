/*
 * Tests report filtering and aggregation over ReportHandData: hand and tournament filters, filter
 * chips in the filter state view model, date ranges, grouping and sorting results, win graph
 * points, splitting tournament and cash sessions, and whole report view models. CashHand builds
 * the base hand that each test changes. The FilteredReport overloads create a report view model in
 * a temporary config directory, apply a filter set through its editor, wait up to ten seconds for
 * IsUpdated and restore the config directory afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.ParseAndProcess.Helpers;
using ZenreVex.Poker;
using Xunit;

namespace CalsaLia.Tests
{
    public class ReportTests
    {
        // A 6-max cash hand on the button with 100 big blinds; the only fish sits in the big blind.
        static ReportHandData CashHand(int bbAmount, int amountWon, int tableSize = 6)
        {
            // Amounts share a scale with BBAmount, so AmountWon divided by BBAmount is the result
            // in big blinds; 200 at 50 is 4 bb.
            var data = new ReportHandData
            {
                Date = new DateTime(2024, 3, 5, 20, 0, 0),
                BBAmount = bbAmount,
                AmountWon = amountWon,
                InitialStackSize = bbAmount * 100,
                MaxFishVpip = 45,
                Room = Rooms.PokerStars
            };
            data.Currency = Currencies.Dollar;
            data.TableSize = tableSize;
            data.InitialPlayersCount = tableSize;
            data.Position = Positions.BTN;
            data.FishPositions = Positions.BB;
            return data;
        }

        [Fact]
        public void ReportHandDataFilterChecksStakesFishVpipAndDistanceToFish()
        {
            var hand = CashHand(50, 200);
            var filter = new ReportHandDataFilter();
            // A new filter has no conditions and passes every hand.
            Assert.True(filter.HitsAllHands());
            Assert.True(filter.Hits(hand));

            // The fish in the big blind is two seats after the button.
            filter.DistanceToFish = 2;
            // The big blind is two seats after the button, so a distance of 2 hits and 1 misses.
            Assert.True(filter.Hits(hand));
            filter.DistanceToFish = 1;
            Assert.False(filter.Hits(hand));

            // A second fish at the table: the distance rule needs exactly one.
            var twoFish = hand;
            twoFish.FishPositions = Positions.BB | Positions.SB;
            filter.DistanceToFish = 2;
            Assert.False(filter.Hits(twoFish));

            filter.DistanceToFish = null;
            // The hand's fish VPIP of 45 lies inside 40 to 100 but below 50.
            filter.MaxFishVpip = new Range(40, 100);
            Assert.True(filter.Hits(hand));
            filter.MaxFishVpip = new Range(50, 100);
            Assert.False(filter.Hits(hand));

            filter.MaxFishVpip = new Range(0, 100);
            filter.BbAmount = new Range(1, double.PositiveInfinity);
            Assert.False(filter.Hits(hand));
            // Once a stake range is set, the filter no longer passes all hands.
            Assert.False(filter.HitsAllHands());
        }

        class FiltersStateObserver : ZenreVex.DataView.Reports.IReportFiltersStateChangedObserver
        {
            /// <summary>
            /// Keeps every notification in order, so a test can count how many changes were
            /// reported.
            /// </summary>
            public readonly List<ZenreVex.DataView.Reports.ReportFiltersStateInfo> States = new List<ZenreVex.DataView.Reports.ReportFiltersStateInfo>();

            public void OnReportFiltersStateChanged(ZenreVex.DataView.Reports.ReportFiltersStateInfo state, bool requiresDataUpdate = true) => States.Add(state);
        }

        [Fact]
        public void ReportFilterEditsApplyAsChipsThatClearTheirOwnCondition()
        {
            var observer = new FiltersStateObserver();
            var state = new ReportFilterStateViewModel(observer, null);
            var editor = state.ReportFilter.ReportHandDataFilter;
            editor.IsZoom = true;
            editor.Positions.IsBTN = true;
            editor.FishCount.Right = 2;
            // Applying turns the three edits into the active filter and its chips and notifies the
            // observer once.
            state.ApplyFilterCommand.Execute(null);

            Assert.Single(observer.States);
            var hand = CashHand(50, 200);
            Assert.False(state.ActiveFilter.ReportHandDataFilter.Hits(hand));
            hand.IsZoom = true;
            Assert.True(state.ActiveFilter.ReportHandDataFilter.Hits(hand));
            // One chip each for zoom, positions and fish count.
            Assert.Equal(3, state.FilterCells.Count);
            Assert.Same(state.ActiveFilter, observer.States[0].CustomFilter);

            // Removing the zoom chip keeps the other conditions.
            state.RemoveFilterCellCommand.Execute(state.FilterCells.Single(x => x.Text == ZenreVex.Properties.Poker.IsZoom));
            // Removing a chip is one more change and reaches the observer.
            Assert.Equal(2, observer.States.Count);
            Assert.False(state.ActiveFilter.ReportHandDataFilter.IsZoom);
            Assert.Equal(Positions.BTN, state.ActiveFilter.ReportHandDataFilter.PlayerPositions);
            // The fish count chip reads 0 - 2 from the Right = 2 set on the editor.
            Assert.Equal(new[] { "Fish count: 0 - 2", "Positions: BTN" }, state.FilterCells.Select(x => x.Text));

            // Applying the editor unchanged is no change.
            state.ApplyFilterCommand.Execute(null);
            // Applying an editor that matches the active filter sends no notification.
            Assert.Equal(2, observer.States.Count);
        }

        [Fact]
        public void TournamentInfoFilterPassesAnUnknownBuyInOnlyWhileUnset()
        {
            var unknown = new TournamentInfo { Room = Rooms.PokerStars, TableSize = 9 };
            var known = new TournamentInfo { Room = Rooms.PokerStars, TableSize = 9, BuyIn = 11, HasBounty = true };
            var filter = new TournamentInfoFilter();
            Assert.True(filter.HitsAllHands());
            Assert.True(filter.Hits(unknown));

            filter.BuyIn = new Range(10, 20);
            // With a buy-in range set, a tournament with no buy-in no longer passes.
            Assert.False(filter.Hits(unknown));
            Assert.True(filter.Hits(known));

            filter.HasBounty = true;
            filter.TableSize = new Range(2, 6);
            // The known tournament has a bounty, but its 9 seats fall outside 2 to 6.
            Assert.False(filter.Hits(known));
        }

        [Fact]
        public void ReportDateRangePresetsAndIntersects()
        {
            var yesterday = new ReportDateRange { Yesterday = true, AllTime = true };
            // Yesterday takes precedence over AllTime here and covers midnight to midnight, so one
            // in the morning today is outside it.
            var range = yesterday.GetDateRange();
            Assert.Equal(DateTime.Today.AddDays(-1), range.StartDate);
            Assert.Equal(DateTime.Today, range.EndDate);
            Assert.False(yesterday.Hits(DateTime.Today.AddHours(1)));

            // Specific dates ending at midnight take in the whole last day.
            var dates = new ReportDateRange { IsSpecificDatesSelected = true, DateStarts = new DateTime(2024, 3, 1), DateEnds = new DateTime(2024, 3, 10) };
            // An end date at midnight still takes in 18:00 on March 10.
            Assert.True(dates.Hits(new DateTime(2024, 3, 10, 18, 0, 0)));
            // A span that only overlaps the start of the range still intersects it.
            Assert.True(dates.Intersects(new DateTime(2024, 2, 20), new DateTime(2024, 3, 2)));
            // A span enclosing the whole range intersects it.
            Assert.True(dates.Intersects(new DateTime(2024, 2, 1), new DateTime(2024, 4, 1)));
            Assert.False(dates.Intersects(new DateTime(2024, 4, 1), new DateTime(2024, 4, 2)));

            // A default range with no dates intersects any span, even one at DateTime.MinValue.
            Assert.True(new ReportDateRange().Intersects(DateTime.MinValue, DateTime.MinValue));
        }

        [Fact]
        public void ResultsReportGroupsHandsByGameTypeAndSortsByStakes()
        {
            // Two 6-max NL50 hands, one 6-max NL10 hand and one heads-up NL50 hand (table size 2)
            // give three groups.
            var hands = new List<ReportHandData> { CashHand(50, 200), CashHand(10, -30), CashHand(50, -100), CashHand(50, 300, 2) };
            var policy = new ResultsReportPolicy();
            var rows = hands.GroupBy(policy.GetGroup).Select(g => new WinningsReportRow
            {
                Title = g.Key,
                WinningsData = g.Aggregate(new WinningsData { Currency = Currencies.Dollar }, (w, h) => w.Add(h)),
                ReportHandDatas = g.ToList()
            }).ToList();

            var sorter = new ResultsReportSorter { SortDirection = ListSortDirection.Descending };
            // Sorting descending puts the NL50 groups before NL10.
            rows.Sort(sorter.Compare);

            Assert.Equal(new[] { "NL 50$, 6max", "NL 50$, HU", "NL 10$, 6max" }, rows.Select(r => r.Title.ToString()));
            var nl50 = rows[0].WinningsData;
            Assert.Equal(2, nl50.HandsCount);
            // The net 200 - 100 comes back as 1.0. In big blinds that is 4 - 2 = 2 over two hands,
            // a win rate of 100 per hundred hands.
            Assert.Equal(1.0, nl50.AmountWon, 6);
            Assert.Equal(100.0, nl50.WinRate);
        }

        [Fact]
        public void WinGraphPointsAddUpTheHandsInDateOrder()
        {
            var first = CashHand(50, 100);
            var second = CashHand(50, -50);
            second.Date = first.Date.AddMinutes(1);
            second.WentToSd = true;
            second.AllInEvDiff = 150;
            // The graph is plotted in big blinds.
            var options = new WinGraphOptions { AmountUnits = AmountUnits.BigBlind };

            // The hands are passed out of date order, and 1000 hands per point is more than there
            // are, so every hand gets a point.
            var data = WinGraphHelper.GetWinGraphViewData(new List<ReportHandData> { second, first }, options, out var summary, 1000);

            // Starting at 0, the first hand adds 100 / 50 = 2 bb and the second loses 1 bb,
            // leaving 1.
            Assert.Equal(new[] { 0.0, 2.0, 1.0 }, data.WinGraphPoints.Select(p => p.AmountWon));
            // All-in EV adds the second hand's AllInEvDiff of 150, which is 3 bb: 2 - 1 + 3 = 4.
            Assert.Equal(4.0, data.WinGraphPoints[2].AllinEV);
            // Only the second hand went to showdown, so the showdown line ends at -1.
            Assert.Equal(-1.0, data.WinGraphPoints[2].AmountWonAtSD);
            Assert.Equal(2, summary.HandsCount);
            // 1 bb over 2 hands is 50 per hundred hands.
            Assert.Equal(50.0, summary.WinRate);
            // The top of the amount range is the highest plotted value, the 4 bb of all-in EV.
            Assert.Equal(4.0, data.AmountRange.Right);

            // Thinned to one point per two hands after the start.
            data = WinGraphHelper.GetWinGraphViewData(new List<ReportHandData> { first, second, CashHand(50, 50) }, options, out summary, 2);
            // Keeping one point per two hands still plots the final count of 3.
            Assert.Equal(new[] { 0, 2, 3 }, data.WinGraphPoints.Select(p => p.HandsCount));
        }

        [Fact]
        public void TournamentsPlayedTogetherMakeOneSessionWithTheirResults()
        {
            var start = new DateTime(2024, 3, 5, 20, 0, 0);
            ReportHandData Hand(long tournamentId, int minutes)
            {
                var hand = CashHand(50, 0);
                hand.IsTourney = true;
                hand.TournamentId = tournamentId;
                hand.Date = start.AddMinutes(minutes);
                return hand;
            }
            // The third starts 20 minutes after the second ends, long after the first; the fourth
            // 40 minutes after the third.
            var hands = new[] { Hand(1, 0), Hand(1, 60), Hand(2, 30), Hand(2, 120), Hand(3, 140), Hand(4, 180), CashHand(50, 100) };
            var summaries = new PlayerTournamentSummaries();
            summaries.UpdateSummary(1, 30, 1, 0);
            summaries.UpdateSummary(2, 0, 5, 0);
            summaries.UpdateSummary(4, 5, 2, 0);
            var info = new TournamentInfo { Room = Rooms.PokerStars, BuyIn = 10, Currency = Currencies.Dollar };

            // The third tournament was never recorded, so it has no results.
            var sessions = SessionsHelper.GetTournamentSessions(hands, summaries, id => id == 3 ? null : info, Currencies.Dollar);

            Assert.Equal(new[] { 1L, 2, 3 }, sessions[0].TournamentsIds);
            // The duration runs from the first hand at 0 to tournament 3's hand at 140.
            Assert.Equal(TimeSpan.FromMinutes(140), sessions[0].Summary.Duration);
            Assert.Equal(start.AddMinutes(140), sessions[0].DateEnds);
            Assert.Equal(2, sessions[0].Summary.WinData.CompletedTournamentsCount);
            Assert.Equal(10.0, sessions[0].Summary.WinData.NetWon, 6);
            Assert.Equal(new[] { 4L }, sessions[1].TournamentsIds);
            // A 20-minute gap joins tournaments into one session, but 40 minutes splits tournament
            // 4 off.
            Assert.Equal(2, sessions.Count);
        }

        [Fact]
        public void CashHandsSplitIntoSessionsAtLongPauses()
        {
            var start = CashHand(50, 100).Date;
            var hands = new[] { 0, 20, 45, 120, 140 }.Select(minutes =>
            {
                var hand = CashHand(50, 100);
                hand.Date = start.AddMinutes(minutes);
                return hand;
            }).Reverse().ToList();
            var tourney = CashHand(50, 100);
            tourney.IsTourney = true;
            hands.Add(tourney);

            var sessions = SessionsHelper.GetCashSessions(hands, Currencies.Dollar);

            // The 75-minute gap between 45 and 120 splits the hands into sessions; gaps of 20 and
            // 25 minutes do not.
            Assert.Equal(new[] { 3, 2 }, sessions.Select(x => x.HandDatas.Count));
            Assert.Equal(start.AddMinutes(45), sessions[0].DateEnds);
            Assert.Equal(start.AddMinutes(120), sessions[1].DateStarts);
            // Three hands of 100 come back as 3.0, on the same scale as the results report.
            Assert.Equal(3.0, sessions[0].WinningsData.AmountWon, 6);
        }

        [Fact]
        public void TheSessionsWindowOpensOnAFreshWorkingFolder()
        {
            var previousConfig = SingleFileObject.ConfigDirectory;
            // A fresh temporary config directory means the view model starts with no saved
            // settings.
            SingleFileObject.ConfigDirectory = Path.Combine(Path.GetTempPath(), "sessions-" + Guid.NewGuid().ToString("N"));
            try
            {
                var sessions = new SessionsWindowViewModel();

                Assert.True(sessions.DateRange.AllTime);
                // DateStarts is a string, one month before now in the view model's date format.
                Assert.Equal(DateTime.Now.AddMonths(-1).ToString(ReportDateRangeViewModel.DateFormat), sessions.DateRange.DateStarts);
            }
            finally
            {
                SingleFileObject.ConfigDirectory = previousConfig;
            }
        }

        static Task<WinningsReportViewModel> FilteredReport(ZenreVex.DataView.Reports.ReportTypes type, Action<ReportHandDataFilterViewModel> setFilter, params ReportHandData[] hands)
        {
            var psd = new PlayerStatisticsData();
            psd.ReportHandDatas.AddRange(hands);
            // Wraps the hand filter setter into a setter on the whole report filter.
            return FilteredReport(type, psd, null, x => setFilter(x.ReportHandDataFilter));
        }

        /// <summary>
        /// A report of the player's hands, of his tournament hands when the tournaments are given,
        /// built once the filter set from its editor is applied.
        /// </summary>
        static Task<WinningsReportViewModel> FilteredReport(ZenreVex.DataView.Reports.ReportTypes type, PlayerStatisticsData psd, TournamentInfoRepository tournaments, Action<ReportFilterViewModel> setFilter)
        {
            // A non-null repository both switches the report to tournament hands and supplies
            // their info.
            return FilteredReport(() => new WinningsReportViewModel(type, tournaments != null, tournaments), psd, setFilter);
        }

        static async Task<T> FilteredReport<T>(Func<T> createReport, PlayerStatisticsData psd, Action<ReportFilterViewModel> setFilter) where T : ReportViewModel
        {
            var previousConfig = SingleFileObject.ConfigDirectory;
            SingleFileObject.ConfigDirectory = Path.Combine(Path.GetTempPath(), "reports-" + Guid.NewGuid().ToString("N"));
            try
            {
                var report = createReport();
                // Completes the first time IsUpdated turns true; TrySetResult ignores any later
                // updates.
                var updated = new TaskCompletionSource<bool>();
                report.PropertyChanged += (_, e) =>
                {
                    if (e.PropertyName == nameof(report.IsUpdated) && report.IsUpdated)
                        updated.TrySetResult(true);
                };
                // Psd is set before the filter is applied, so the update reads these hands.
                report.Psd = psd;
                setFilter(report.FilterState.ReportFilter);
                report.FilterState.ApplyFilterCommand.Execute(null);
                // A filter already applied last time leaves the report to its update when shown.
                if (!report.IsUpdating)
                    report.Update();
                // Fails the test if no update arrives within ten seconds.
                Assert.Same(updated.Task, await Task.WhenAny(updated.Task, Task.Delay(10000)));
                return report;
            }
            finally
            {
                SingleFileObject.ConfigDirectory = previousConfig;
            }
        }

        [Fact]
        public async Task PositionsReportSumsTheFilteredShortHandedCashHandsBySeat()
        {
            var bb = CashHand(50, -50);
            bb.Position = Positions.BB;
            var twoFish = CashHand(50, 100);
            twoFish.FishPositions = Positions.BB | Positions.SB;
            var tourney = CashHand(50, 100);
            tourney.IsTourney = true;

            // A fish count of at most 1 drops the hand with two fish.
            var report = await FilteredReport(ZenreVex.DataView.Reports.ReportTypes.Positions, x => x.FishCount.Right = 1,
                CashHand(50, 200), bb, twoFish, CashHand(50, 500, 9), tourney, CashHand(50, -100));

            // Neither the 9-max hand, the tournament hand nor the hand with two fish is counted.
            Assert.Equal(new object[] { Positions.BB, Positions.BTN }, report.Rows.Select(x => x.Title));
            Assert.Equal(new[] { 1, 2 }, report.Rows.Select(x => x.WinningsData.HandsCount));
            // The BTN row nets 200 - 100, which is 4 - 2 = 2 bb.
            Assert.Equal(2.0, report.Rows[1].WinningsData.AmountWonInBB, 6);
            Assert.Equal(3, report.Total.HandsCount);
            // The total is 2 bb from BTN plus -1 bb from BB, 1 bb over 3 hands.
            Assert.Equal(1.0, report.Total.AmountWonInBB, 6);
        }

        [Fact]
        public async Task AReportFilteredByWonHandsCountsOnlyTheHandsThePlayerWon()
        {
            var won = CashHand(50, 200);
            won.WonHand = true;

            var report = await FilteredReport(ZenreVex.DataView.Reports.ReportTypes.Results, x => x.WonHand = true, won, CashHand(50, -100), CashHand(50, -50));

            // Only the won hand counts: 200 / 50 = 4 bb.
            Assert.Equal((1, 4.0), (report.Total.HandsCount, report.Total.AmountWonInBB));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task ATournamentReportFiltersByTheStartingStackPlayersAndBountyThatImportRecords(bool summaryFirst)
        {
            using (var database = new DatabaseTests())
            {
                await database.ImportFiles(DatabaseTests.TournamentHand(2001, "$5+$2+$1"), DatabaseTests.TournamentHand(2002, "$5+$2+$1"));
                DatabaseTests.RegisterStatisticsServices();
                var tournaments = Workflow.GetOrThrow<TournamentInfoRepository>();
                TournamentInfo info = null;
                void ImportSummary() => tournaments.ImportTournamentSummary(TournamentSummaryParseHelper.Parse(
                    "PokerStars Tournament #77, No Limit Hold'em\nBuy-In: $5/$2/$1 USD\n3 players\n  1: Ann (Germany), $21.00 (100%)\n  2: Bob (Germany),\n  3: Cid (Germany),"), out info);
                // The theory imports the summary before and after building the hands, so the
                // filters must work in either order.
                if (summaryFirst)
                    ImportSummary();
                DatabaseTests.BuildUnbuiltHands();
                if (!summaryFirst)
                    ImportSummary();
                var ann = new PsdCache().GetPsd("Ann".ToNicknameRoom(Rooms.PokerStars));
                async Task<int> HandsCount(Action<ReportFilterViewModel> setFilter) => (await FilteredReport(ZenreVex.DataView.Reports.ReportTypes.Results, ann, tournaments, setFilter)).Total.HandsCount;

                // The bounty is no fee.
                Assert.Equal((8.0, 1.0), (info.BuyIn, info.Rake));
                void SetItsRanges(ReportFilterViewModel x)
                {
                    x.TournamentInitialStacksizeInBb.Left = 70;
                    x.TournamentInitialStacksizeInBb.Right = 80;
                    x.TournamentTotalPlayers.Left = 3;
                    x.TournamentTotalPlayers.Right = 3;
                    x.TournamentTableSize.Left = 9;
                    x.TournamentTableSize.Right = 9;
                    x.TournamentHasBounty = true;
                }
                // Both of Ann's hands fit the stack range of 70 to 80 bb, 3 players, 9 seats and a
                // bounty.
                Assert.Equal(2, await HandsCount(SetItsRanges));
                // Capping the starting stack at 50 bb or requiring at least 4 players leaves no
                // hands.
                Assert.Equal(0, await HandsCount(x => x.TournamentInitialStacksizeInBb.Right = 50));
                Assert.Equal(0, await HandsCount(x => x.TournamentTotalPlayers.Left = 4));
                var listed = await FilteredReport(() => new TournamentsReportViewModel(ZenreVex.DataView.Reports.ReportTypes.TournamentsResults, tournaments), ann, SetItsRanges);
                // The tournaments report lists the tournament by the id 77 taken from the summary.
                Assert.Equal(new[] { 77L }, listed.Rows.Cast<TournamentWinningsRow>().SelectMany(x => x.TounamentsIds));
            }
        }
    }
}
