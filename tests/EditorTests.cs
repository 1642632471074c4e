/*
 * Tests editor dialogs and helpers: the positions dialog, merging display conditions into a cell's
 * own options, and mass cloning of filters and stat cells. The mass-clone tests call Filters,
 * which makes a temp working folder the current directory. Filters also registers a fresh filter
 * repository and factory in Workflow, holding a 3bet filter. Dispose restores the directory and
 * deletes the folder only if one was made.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.PopupHudEditor;
using Xunit;

namespace CalsaLia.Tests
{
    public class EditorTests : IDisposable
    {
        readonly string workingDir = Path.Combine(Path.GetTempPath(), "editor-" + Guid.NewGuid().ToString("N"));
        readonly string previousDir = Environment.CurrentDirectory;

        /// <summary>
        /// The constructor makes no folder; Filters does, which is why Dispose checks that it
        /// exists.
        /// </summary>
        public EditorTests() => WpfTypesUnderMono.Install();

        public void Dispose()
        {
            Environment.CurrentDirectory = previousDir;
            if (Directory.Exists(workingDir))
                Directory.Delete(workingDir, true);
        }

        [Fact]
        public void PositionsAreShownAsSeatCheckBoxesAndReadBack()
        {
            // The dialog spreads a Positions flag set over eleven checkbox properties, BB first
            // and Straddle last. BTN | SB ticks only the SB and BTN boxes.
            var seats = new PositionsDialogViewModel(Positions.BTN | Positions.SB);
            Assert.Equal(new[] { false, true, true, false, false, false, false, false, false, false, false },
                new[] { seats.IsBB, seats.IsSB, seats.IsBTN, seats.IsCO, seats.IsMP2, seats.IsMP1, seats.IsMP, seats.IsUTG2, seats.IsUTG1, seats.IsUTG, seats.IsStraddle });
            Assert.False(seats.IsAllPositionsSelected);

            seats.IsSB = false;
            seats.IsBB = true;
            // GetModel builds the flags back from the boxes, so unticking SB and ticking BB gives
            // BTN | BB.
            Assert.Equal(Positions.BTN | Positions.BB, seats.GetModel());

            seats.CheckAllCommand.Execute(null);
            Assert.True(seats.IsAllPositionsSelected);
            // Check all yields PositionExtensions.AllPositions and sets IsAllPositionsSelected.
            Assert.Equal(PositionExtensions.AllPositions, seats.GetModel());
        }

        [Fact]
        public void DisplayConditionsSetForSeveralCellsAreMergedIntoACellsOwn()
        {
            var provider = new DefaultDisplayOptionsProvider { DisplayOptions = new DisplayOptionsViewModel(new DisplayOptions()) };
            var options = provider.DisplayOptions;
            int changes = 0;
            // Counts Changed events; the test only needs at least one.
            options.Changed += () => changes++;
            Assert.True(options.IsPositionPostlopDoesntMatter);

            options.IsOutOfPositionToHeroOnPostflop = true;
            options.IsActsOnPreflopBeforeHero = true;
            // Acting in or out of position now matters.
            Assert.False(options.IsPositionPostlopDoesntMatter);
            Assert.False(options.IsActsOnPreflopDoesntMatter);
            options.PlayersPositions.UncheckAllCommand.Execute(null);
            options.PlayersPositions.IsBTN = true;
            // Only the right edge of the stack range is set, so the left stays 0, as the read-back
            // of (0, 40) shows.
            options.StacksizeRange.Right = 40;
            Assert.True(changes > 0);

            // As "replace display options" does on each selected cell.
            var cell = new StatsTableCell(0, 0, new TextCellContent("VPIP")) { DisplayOptions = new DisplayOptions { IsInPositionToHero = true, IsReg = true } };
            cell.GetOrCreateDisplayOptions().ReplaceOptions(options.GetModel());

            var shown = cell.DisplayOptions;
            Assert.Equal(Positions.BTN, shown.Position);
            Assert.Equal((true, false, true), (shown.IsOutOfPositionToHero, shown.IsInPositionToHero, shown.IsOutOfPositionToHeroPreflop));
            Assert.True(shown.IsReg);
            Assert.Equal((0d, 40d), (shown.InitialStacksizeInBBRange.Left, shown.InitialStacksizeInBBRange.Right));
            // The cell is no longer default because position and stack conditions are now set.
            Assert.False(shown.IsDefault());
        }
            [Fact]
        public void MassCloneByPositionsAndStackNamesTheCloneAndTakesTheSameNamedFiltersPlace()
        {
            var (filters, threeBet) = Filters();
            // An existing filter, id 2, already has the name the clone will get, and
            // OverwriteExistingFiltersWithSameName is on.
            var old = new Filter { Id = 2, Name = "3bet BTN vs SB, stack 20 - 40bb" };
            filters.AddObject(old);
            var result = new MassCloneDialogResult
            {
                CloneByParameters = true, PlayerPosition = Positions.BTN, VillainPosition = Positions.SB,
                EffStackOnFirstActionRange = new Range(20, 40), IsStacksizeInBB = true, PlayersCount = new Range(2, 10),
                OverwriteExistingFiltersWithSameName = true
            };
            var helper = new MassCloneHelper();

            var clone = helper.CloneFilter(threeBet, result);

            // The name is built from both positions and the BB stack range. The clone takes id 2
            // and replaces the old filter, so the repository still holds two entries.
            Assert.Equal(("3bet BTN vs SB, stack 20 - 40bb", 2), (clone.Name, clone.Id));
            Assert.Equal(new[] { "3bet", clone.Name }, filters.ListObjects.Select(x => x.Name));
            // The player's position is stored as a double in the hand options.
            Assert.Equal((double)Positions.BTN, clone.HandOptions[HandOptionParameters.PlayersPosition]);
            var villain = clone.GetAllActions(Streets.Preflop)[0];
            var hero = clone.GetAllActions(Streets.Preflop)[1];
            // In the clone's preflop row, the villain raise gets SB, and the hero raise, which is
            // CO in the source, becomes all positions limited to 20 to 40 BB. The source keeps CO,
            // so the clone is a separate copy.
            Assert.Equal((Positions.SB, PositionExtensions.AllPositions), (villain.Positions, hero.Positions));
            Assert.Equal(new Dictionary<ActionParameters, double> { { ActionParameters.StacksizeInBBLeft, 20 }, { ActionParameters.StacksizeInBBRight, 40 } }, hero.Pars);
            Assert.Equal(Positions.CO, threeBet.GetAllActions(Streets.Preflop)[1].Positions);
            // Another cell showing the same filter gets the same clone.
            Assert.Same(clone, helper.CloneFilter(threeBet, result));
        }

        [Fact]
        public void MassCloneByACustomFilterNamesWithPrefixAndSuffixAndPlacesTheCellsAtTheOrigin()
        {
            var (filters, threeBet) = Filters();
            var template = new Filter();
            template.GetOrCreateStreetOptions(Streets.Flop).ActionRows.Add(new ActionRow { Actions = { new ActionInFilter(ActionTypes.Bet, true) } });
            var result = new MassCloneDialogResult { CloneByCustomFilter = true, CustomFilter = template, Prefix = "SRP ", Suffix = " cbet" };
            var cells = new List<StatsTableCell>
            {
                new StatsTableCell(2, 1, new TextCellContent("3bet")) { ColumnSpan = 2 },
                new StatsTableCell(2, 2, new StatCellContent<Filter>(threeBet)),
                new StatsTableCell(3, 2, new StatCellContent<Filter>(threeBet)),
            };

            // The cells are shifted so the top-left one lands at (0, 0): (2,1) goes to (0,0)
            // keeping span 2, (2,2) goes to (0,1), and (3,2) goes to (1,1). The result is a 2 by 2
            // table.
            var table = new MassCloneHelper().CloneCells(cells, result);

            Assert.Equal((2, 2), (table.ColumnCount, table.RowCount));
            Assert.Equal(new[] { (0, 0, 2), (0, 1, 1), (1, 1, 1) }, table.Cells.Select(x => (x.Column, x.Row, x.ColumnSpan)));
            // The clone's name is Prefix plus source name plus Suffix. Both stat cells point at
            // that one clone, and the text cell has no filter.
            var clone = filters.ListObjects.Single(x => x.Name == "SRP 3bet cbet");
            Assert.Equal(new int?[] { null, clone.Id, clone.Id }, table.Cells.Select(x => x.ContentFilterId));
            // The clone keeps the source's two preflop actions and adds the template's flop bet.
            Assert.Equal(ActionTypes.Bet, clone.GetAllActions(Streets.Flop).Single().Type);
            Assert.Equal(2, clone.GetAllActions(Streets.Preflop).Count);
            // The source cells still refer to filter 1, because cloning writes new cells rather
            // than changing the given ones.
            Assert.Equal(1, cells[1].ContentFilterId);
        }

        (Repository<Filter>, Filter) Filters()
        {
            // Changes the process-wide current directory, which Dispose puts back.
            Directory.CreateDirectory(workingDir);
            Environment.CurrentDirectory = workingDir;
            var filters = new Repository<Filter>();
            Workflow.RegisterInstance(filters);
            Workflow.RegisterInstance(new Factory<Filter>());
            var threeBet = new Filter { Id = 1, Name = "3bet" };
            // The preflop row is a villain raise followed by a hero raise from CO.
            threeBet.GetOrCreateStreetOptions(Streets.Preflop).ActionRows.Add(new ActionRow
            {
                Actions = { new ActionInFilter(ActionTypes.Raise, false), new ActionInFilter(ActionTypes.Raise, true) { Positions = Positions.CO } }
            });
            filters.AddObject(threeBet);
            return (filters, threeBet);
        }
    }
}
