/*
 * Checks how stat values are formatted, how HUD display conditions read a parsed hand, how undo
 * and redo treat a stats table's edits, and how many stored hands the hands counter finds for each
 * player. Each test gets a fresh config folder that the constructor creates and Dispose deletes
 * before it restores the global directory. Only the hands-counter test uses the database server;
 * it creates its own database and drops it in a finally block. NoDialogs is the observer passed to
 * database creation, and it throws if a dialog is asked for.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.PopupHudEditor;
using Xunit;

namespace CalsaLia.Tests
{
    public class StatTableTests : IDisposable
    {
        readonly string configDir = Path.Combine(Path.GetTempPath(), "config-" + Guid.NewGuid().ToString("N"));
        readonly string previousDir = SingleFileObject.ConfigDirectory;

        public StatTableTests()
        {
            // Called before any program type is touched, so that a failed WPF type load cannot
            // stick for later tests.
            WpfTypesUnderMono.Install();
            Directory.CreateDirectory(configDir);
            SingleFileObject.ConfigDirectory = configDir;
        }

        public void Dispose()
        {
            SingleFileObject.ConfigDirectory = previousDir;
            // Checked first so Dispose does not throw if the folder is already gone.
            if (Directory.Exists(configDir))
                Directory.Delete(configDir, true);
        }

        [Fact]
        public void CellValuesAreRoundedAndSingleDigitsGetALeadingZeroInTheHudOnly()
        {
            // Worked values: 0 of 0 gives "--"; 1 of 3 is 33.3% and shows "33"; 1 of 15 is 6.67%
            // and keeps one decimal as "6.7"; 12 of 12 is 100% but shows "99".
            Assert.Equal("--", StatValueHelper.GetStatValue(0, 0).ValueString);
            Assert.Equal("33", StatValueHelper.GetStatValue(1, 3).ValueString);
            Assert.Equal("6.7", StatValueHelper.GetStatValue(1, 15).ValueString);
            Assert.Equal("99", StatValueHelper.GetStatValue(12, 12).ValueString);

            // The HUD and popup settings are set opposite to each other, so the asserts show that
            // each view follows its own setting.
            ConfigHudDataView.I.AddLeadingZeroToSingleDigitStats = true;
            ConfigPopupDataView.I.AddLeadingZeroToSingleDigitStats = false;
            var hud = new StatisticsViewContext { IsHud = true };
            // Clone runs the actions on a copy; the last assert checks that the original is still
            // a HUD context.
            var popup = hud.Clone(c => c.IsHud = false, c => c.IsMainPopup = true);

            // Only a value with one digit before the point gets the zero; "33" and "--" are left
            // as they are.
            Assert.Equal("06.7", StatValueHelper.AddPrecedingZeroIfNeeded("6.7", hud));
            Assert.Equal("33", StatValueHelper.AddPrecedingZeroIfNeeded("33", hud));
            Assert.Equal("--", StatValueHelper.AddPrecedingZeroIfNeeded("--", hud));
            Assert.Equal("6.7", StatValueHelper.AddPrecedingZeroIfNeeded("6.7", popup));
            Assert.True(hud.IsHud);
        }

        /// <summary>
        /// In HandHistoryParserTests.Cash Utg (50) acts first, Btn Guy (100, the hero) raises on
        /// the button, Big (120.5) calls from the big blind and wins Btn Guy's stack.
        /// </summary>
        [Fact]
        public void DisplayConditionsAreCheckedOnTheStacksAndPositionsOfAParsedHand()
        {
            var hand = Hand.FromHandHistory(HandHistoryParserTests.Cash);
            PlayerInHand Player(string nickname) => hand.Players.Single(x => x.Nickname == nickname);
            // Fixes the hero and the remaining arguments, so each check varies only the player and
            // the options.
            bool Hits(string nickname, DisplayOptions options) =>
                DisplayOptionsHelper.HitsInitialOptions(hand, Player(nickname), hand.HeroPlayer, options, 100, false, null, 0);

            // Both Utg and Big have an effective starting stack within 40 to 100 big blinds.
            var effStack = new DisplayOptions { EffInitialStacksizeInBBRange = new Range(40, 100) };
            Assert.True(Hits("Utg", effStack));
            Assert.True(Hits("Big", effStack));
            Assert.False(Hits("Big", new DisplayOptions { EffInitialStackAmongNextPlayersInBB = new Range(1, 200) }));

            var behindHero = new DisplayOptions { IsInPositionToHeroPreflop = true };
            // Big, acting from the big blind, is in position to the hero; Utg is not.
            Assert.True(Hits("Big", behindHero));
            Assert.False(Hits("Utg", behindHero));

            var firstToAct = new DisplayOptions { EffStackOnFirstActionRange = new Range(0, 100), IsEffStackOnFirstActionInBB = true };
            Assert.True(Hits("Utg", firstToAct));
            // Small fails the first-action range that Utg, who acts first, meets.
            Assert.False(Hits("Small", firstToAct));
            Assert.False(Hits("Utg", new DisplayOptions { Chipsum = new Range(0, 300) }));

            // The next hand: Btn Guy is broke, Utg gets the big blind and Big the small one.
            var nextBigBlind = new DisplayOptions { Position = Positions.BB };
            // The next-hand estimate puts Utg, not Big, in the big blind.
            Assert.True(DisplayOptionsHelper.HitsInitialOptionsBasedOnPreviousHand(hand, Player("Utg"), null, nextBigBlind, 100, false, null, 0));
            Assert.False(DisplayOptionsHelper.HitsInitialOptionsBasedOnPreviousHand(hand, Player("Big"), null, nextBigBlind, 100, false, null, 0));
            Assert.Equal(Positions.SB, Player("Big").EstimatedPositionInNextHand);
            // With Btn Guy broke, the estimate leaves three active players.
            Assert.Equal(3, hand.EstimatedActivePlayersCountInNextHand);
        }

        [Fact]
        public void RedoAfterAddingAColumnAndAfterMergingGivesTheTableAsItWasBeforeTheUndo()
        {
            var undo = new UndoRedoManager();
            var table = new StatsTableViewModel(new StatsTable(2, 2, new[] { new StatsTableCell(0, 0, new TextCellContent("a")), new StatsTableCell(1, 0, new TextCellContent("b")) }), undo);
            // Lists the size and then every cell in column-then-row order with its span and text,
            // so two layouts are equal only if the table is the same in all of these.
            string Layout() => $"{table.ColumnsCount}x{table.RowsCount} " + string.Join(" ", table.Cells.OrderBy(x => x.Column).ThenBy(x => x.Row)
                .Select(x => $"({x.Column},{x.Row} {x.ColumnSpan}x{x.RowSpan} '{((TextCellContent)x.GetModel().Content).Text}')"));

            // Inserting at index 1 moves "b" from column 1 to column 2, giving a 3x2 table.
            table.AddColumn(1);
            string added = Layout();
            undo.Undo();
            undo.Redo();
            Assert.Equal(added, Layout());

            // Merging the four cells of the first two columns leaves one 2x2 cell at (0,0) that
            // keeps "a".
            table.MergeCells(new[] { table.GetCell(0, 0), table.GetCell(1, 0), table.GetCell(0, 1), table.GetCell(1, 1) }.ToList());
            string merged = Layout();
            // StartsWith is used because the empty cells of the unmerged column follow in the
            // layout.
            Assert.StartsWith("3x2 (0,0 2x2 'a') (2,0 1x1 'b')", merged);
            undo.Undo();
            undo.Redo();
            Assert.Equal(merged, Layout());
        }

        [Fact]
        public async Task TheHandsCounterCountsThePlayersStoredHands()
        {
            var server = DatabaseTests.Server;
            string databaseName = "calsalia_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);
            // The same config serves as the connection provider, so the import and the counter
            // both use the new database.
            ConnectionProvider.IConnectionProvider = ConfigDbServer.I.SetCustomServer(server, databaseName);
            try
            {
                await DatabaseLoader.CreateDatabaseIfNotExists(databaseName, server, new NoDialogs());
                Workflow.RegisterInstance(new PlayersBaseStatsRepository());
                var file = Path.Combine(configDir, "hands.txt");
                // The hands are joined with blank lines; renaming Ann in the third hand leaves her
                // two hands, while Bob has three.
                File.WriteAllText(file, string.Join("\n\n\n", DatabaseTests.Hand(1001), DatabaseTests.Hand(1002), DatabaseTests.Hand(1003).Replace("Ann", "Anna")));
                ImportHelper.ImportLightFromFiles(new[] { file }, CancellationToken.None, new LightImportObserver(), DateTime.MinValue);

                var counter = new HandsCounterDataProvider();
                Assert.Equal(2, counter.GetHandsCount("Ann".ToNicknameRoom(Rooms.PokerStars)));
                Assert.Equal(3, counter.GetHandsCount("Bob".ToNicknameRoom(Rooms.PokerStars)));
                // Counts are kept per room, so the same nickname in another room has none.
                Assert.Equal(0, counter.GetHandsCount("Bob".ToNicknameRoom(Rooms.Pacific)));
            }
            finally
            {
                // Runs even when an assert fails, so no test database is left behind.
                if (PgDatabaseHelper.DatabaseExists(databaseName, server))
                    PgDatabaseHelper.DropDatabase(server, databaseName);
            }
        }

        class NoDialogs : ILoadStatusObserver
        {
            public void OnStatusChanged(string newStatus)
            {
            }

            public void OnStartupDialogOpened() => throw new InvalidOperationException("No dialog is expected");

            public void OnStartupDialogClosed(bool success) => throw new InvalidOperationException("No dialog is expected");

            public void OnConnectionLost()
            {
            }

            public void OnReconnected()
            {
            }
        }
    }
}
