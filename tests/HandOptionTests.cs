/*
 * Runs filters through statistics building over hand histories and reads back each player's cases
 * and opportunities for a filter. Each test opens its own DatabaseTests in a using block and
 * builds stats from hands made by DatabaseTests.Hand, some with player names swapped. The tests
 * cover hand options, stat ranges on an action, streets combined with OR, and a filter changed in
 * the editor before later hands are built.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZenreVex.Common;
using ZenreVex.FilterEditor;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.Poker;
using Xunit;

namespace CalsaLia.Tests
{
    /// <summary>
    /// Hand options, stat ranges and streets combined with OR, checked in statistics building.
    /// </summary>
    public class HandOptionTests
    {
        /// <summary>
        /// The id serves as both the filter's Id and its name suffix, so two of these filters can
        /// be built at once.
        /// </summary>
        static Filter PlayerRaises(int id) => new Filter
        {
            Id = id,
            Name = "Raise " + id,
            Streets = { new StreetFilterOptions { Street = Streets.Preflop, ActionRows = { new ActionRow { Actions = { new ActionInFilter(ActionTypes.Raise, true) } } } } }
        };

        /// <summary>
        /// Cid raises on the button; Bob and Ann fold their blinds.
        /// </summary>
        static string CidRaises(long gameNumber) => DatabaseTests.Hand(gameNumber).Replace("Ann", "Tmp").Replace("Cid", "Ann").Replace("Tmp", "Cid");

        /// <summary>
        /// Null means the player has no stat row for the filter at all, which differs from a row
        /// with zero cases.
        /// </summary>
        static (int, int)? CasesOpps(string nickname, int filterId)
        {
            var stat = DatabaseTests.Stat(nickname, filterId);
            return stat == null ? ((int, int)?)null : (stat.Cases, stat.Opportunities);
        }

        [Fact]
        public async Task PlayersPositionIsTheCheckedPlayersAndMaxBbTheBigBlindOfALockedPack()
        {
            var vpip = DatabaseTests.VpipFilter();
            // HandOptions stores doubles, so the position flags are cast.
            vpip.HandOptions.Add(HandOptionParameters.PlayersPosition, (double)(Positions.BTN | Positions.BB));
            // 0.15 keeps the hand with the $0.10 big blind and drops the one with the $0.20 big
            // blind.
            vpip.HandOptions.Add(HandOptionParameters.MaxBb, 0.15);
            using (var database = new DatabaseTests())
            {
                // $0.10 and $0.20 big blinds; Ann is on the button, Bob on the small blind, Cid on the big blind.
                await database.BuildStats(new[] { vpip }, DatabaseTests.Hand(1001), DatabaseTests.Hand(1002, 2));

                Assert.Equal((1, 1), CasesOpps("Ann", vpip.Id));
                // Cid gets an opportunity on the big blind but puts no money in voluntarily.
                Assert.Equal((0, 1), CasesOpps("Cid", vpip.Id));
                // Bob sits on the small blind, outside BTN and BB, so he gets no row at all.
                Assert.Null(CasesOpps("Bob", vpip.Id));
            }
        }

        [Fact]
        public async Task AStatRangeTakesThePlayersStatsBuiltBeforeTheHand()
        {
            var vpip = DatabaseTests.VpipFilter();
            var looseRaise = PlayerRaises(2);
            // The raise counts only while the raiser's VPIP, read from the vpip filter, lies in 50
            // to 100.
            looseRaise.Streets[0].ActionRows[0].Actions[0].StatRanges.Add(new FilterStatRange { FilterId = vpip.Id, Range = new Range(50, 100) });
            // Cid, whose VPIP is 0 by then, raises on the button.
            using (var database = new DatabaseTests())
            {
                await database.BuildStats(new[] { vpip, looseRaise }, DatabaseTests.Hand(1001), DatabaseTests.Hand(1002), CidRaises(1003));

                // Ann had no stats at her first raise.
                Assert.Equal((1, 1), CasesOpps("Ann", looseRaise.Id));
                // Cid's VPIP of 0 is outside 50 to 100, so the raise is never counted for him.
                Assert.Null(CasesOpps("Cid", looseRaise.Id));
            }
        }

        [Fact]
        public async Task AStatRangeTakesTheStatsOfTheHandsPlayedBeforeWhateverTheImportOrder()
        {
            var vpip = DatabaseTests.VpipFilter();
            var tightRaise = PlayerRaises(2);
            tightRaise.Streets[0].ActionRows[0].Actions[0].StatRanges.Add(new FilterStatRange { FilterId = vpip.Id, Range = new Range(0, 50) });
            // Ann folds her big blind to Cid's raise, ten minutes later she raises on the button;
            // the raise is imported first.
            using (var database = new DatabaseTests())
            {
                // Built with no hands, so the filters exist before the imports below.
                await database.BuildStats(new[] { vpip, tightRaise });
                // Each hand is imported separately in the listed order, so the later-played hand
                // enters the database first.
                foreach (string hand in new[] { DatabaseTests.Hand(1002).Replace("12:30:45", "12:40:45"), CidRaises(1001) })
                    ImportHelper.ImportLightFromHh(new[] { hand }, CancellationToken.None, new LightImportObserver(), DateTime.MinValue);
                // Stats for the imported hands are built only here, after both imports.
                DatabaseTests.BuildUnbuiltHands();

                // Her VPIP was 0 at the raise.
                Assert.Equal((1, 1), CasesOpps("Ann", tightRaise.Id));
            }
        }

        [Fact]
        public async Task StreetsCombinedWithOrCountAHandMeetingAnyOfThem()
        {
            var filter = new Filter
            {
                Id = 1,
                Name = "Call a raise or bet the flop",
                IsStreetsOR = true,
                Streets =
                {
                    new StreetFilterOptions { Street = Streets.Preflop, ActionRows = { new ActionRow { Actions = { new ActionInFilter(ActionTypes.Raise, false), new ActionInFilter(ActionTypes.Call, true) } } } },
                    new StreetFilterOptions { Street = Streets.Flop, ActionRows = { new ActionRow { Actions = { new ActionInFilter(ActionTypes.Bet, true) } } } }
                }
            };
            using (var database = new DatabaseTests())
            {
                await database.BuildStats(new[] { filter }, DatabaseTests.Hand(1001), ReplayerTests.Flopped);

                // Ann never calls a raise, yet her flop bet is a case.
                Assert.Equal((1, 1), CasesOpps("Ann", filter.Id));
                // Cid calls Ann's raise in the flopped hand for a case, and folds to her raise in
                // hand 1001, which is his second opportunity.
                Assert.Equal((1, 2), CasesOpps("Cid", filter.Id));
                // Bob faces a raise in both hands and folds each time.
                Assert.Equal((0, 2), CasesOpps("Bob", filter.Id));
            }
        }

        [Fact]
        public async Task AFilterSavedInTheEditorIsBuiltAsSaved()
        {
            // Needed before FilterViewModel is built below.
            WpfTypesUnderMono.Install();
            var raise = PlayerRaises(1);
            using (var database = new DatabaseTests())
            {
                await database.BuildStats(new[] { raise }, DatabaseTests.Hand(1001));
                var editor = new FilterViewModel(raise);
                editor.ActionTab.PreflopOptions.ActionRows[0].Actions.Single().Positions.IsBTN = false;

                // Writes the editor's state back into the same filter object whose stats were
                // already built.
                FilterEditorSevice.Save(editor, raise);
                ImportHelper.ImportLightFromHh(new[] { DatabaseTests.Hand(1002) }, CancellationToken.None, new LightImportObserver(), DateTime.MinValue);
                DatabaseTests.BuildUnbuiltHands();

                // Ann raises on the button, which the saved filter leaves out.
                Assert.Equal((1, 1), CasesOpps("Ann", raise.Id));
            }
        }

        [Fact]
        public void APreflopDiagramShowsCallAndRaiseHandsOfAFilterEndingInBoth()
        {
            // The VPIP filter has no single last action of the player, so the answer is null
            // rather than false.
            Assert.Null(DatabaseTests.VpipFilter().IsLastPlayersActionRaise());
            Assert.True(PlayerRaises(1).IsLastPlayersActionRaise());
        }
    }
}
