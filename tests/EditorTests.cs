using System.Linq;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.PopupHudEditor;
using Xunit;

namespace CalsaLia.Tests
{
    public class EditorTests
    {
        public EditorTests() => WpfTypesUnderMono.Install();

        [Fact]
        public void PositionsAreShownAsSeatCheckBoxesAndReadBack()
        {
            var seats = new PositionsDialogViewModel(Positions.BTN | Positions.SB);
            Assert.Equal(new[] { false, true, true, false, false, false, false, false, false, false, false },
                new[] { seats.IsBB, seats.IsSB, seats.IsBTN, seats.IsCO, seats.IsMP2, seats.IsMP1, seats.IsMP, seats.IsUTG2, seats.IsUTG1, seats.IsUTG, seats.IsStraddle });
            Assert.False(seats.IsAllPositionsSelected);

            seats.IsSB = false;
            seats.IsBB = true;
            Assert.Equal(Positions.BTN | Positions.BB, seats.GetModel());

            seats.CheckAllCommand.Execute(null);
            Assert.True(seats.IsAllPositionsSelected);
            Assert.Equal(PositionExtensions.AllPositions, seats.GetModel());
        }

        [Fact]
        public void DisplayConditionsSetForSeveralCellsAreMergedIntoACellsOwn()
        {
            var provider = new DefaultDisplayOptionsProvider { DisplayOptions = new DisplayOptionsViewModel(new DisplayOptions()) };
            var options = provider.DisplayOptions;
            int changes = 0;
            options.Changed += () => changes++;
            Assert.True(options.IsPositionPostlopDoesntMatter);

            options.IsOutOfPositionToHeroOnPostflop = true;
            options.IsActsOnPreflopBeforeHero = true;
            // Acting in or out of position now matters.
            Assert.False(options.IsPositionPostlopDoesntMatter);
            Assert.False(options.IsActsOnPreflopDoesntMatter);
            options.PlayersPositions.UncheckAllCommand.Execute(null);
            options.PlayersPositions.IsBTN = true;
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
            Assert.False(shown.IsDefault());
        }
    }
}
