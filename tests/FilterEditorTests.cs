/*
 * Tests the filter editor's view models: a street's action rows, the hand-strength expression
 * panel, and a filter tested against stored hands. Each test edits a view model, then calls
 * GetModel or a search method and checks the saved model or the hands found. xUnit makes a new
 * instance for each test, so each test gets its own database, which Dispose releases afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.FilterEditor;
using ZenreVex.Model;
using ZenreVex.Poker;
using Xunit;

namespace CalsaLia.Tests
{
    public class FilterEditorTests : IDisposable
    {
        readonly DatabaseTests database = new DatabaseTests();

        /// <summary>
        /// Install does work only under Mono and only once, so calling it for every instance costs
        /// nothing after the first.
        /// </summary>
        public FilterEditorTests() => WpfTypesUnderMono.Install();

        public void Dispose() => database.Dispose();

        [Fact]
        public void AnActionAddedToARowAndEditedIsSavedWithItsPositionsAndSizing()
        {
            // The view model gets its own UndoRedoManager, so its edits are not shared with any
            // other test.
            var flop = new StreetFilterOptionsViewModel(new StreetFilterOptions(), Streets.Flop, new UndoRedoManager());
            // The action type goes in as the command parameter, and the command adds the action to
            // the first row.
            flop.ActionRows[0].AddNewActionCommand.Execute(FilterActionTypes.PlayerBets);
            var bet = flop.ActionRows[0].Actions.Single();
            Assert.True(bet.IsSelected && bet.IsDefault);

            // Each change below moves the action away from its defaults, which is what IsDefault
            // reports next.
            bet.Positions.IsSB = false;
            bet.Positions.IsBB = false;
            bet.BetSizeToPotRange.Left = 0.5;
            bet.BetSizeToPotRange.Right = 0.75;
            bet.PotBeforeActionRange.Left = 2;
            bet.ExcludeAllIn = true;

            Assert.False(bet.IsDefault);
            // The filled row is followed by an empty one for another line of actions.
            Assert.Equal(new[] { false, true }, flop.ActionRows.Select(x => x.IsActionsEmpty));
            var saved = flop.GetModel();
            Assert.Equal(Streets.Flop, saved.Street);
            var action = saved.ActionRows.Single().Actions.Single();
            Assert.Equal((ActionTypes.Bet, true), (action.Type, action.IsPlayersAction));
            // The saved positions are the default set with the SB and BB bits cleared.
            Assert.Equal(new ActionInFilter().Positions & ~(Positions.SB | Positions.BB), action.Positions);
            // Only the changed parameters are written, and the boolean ExcludeAllIn is stored as
            // 1.
            Assert.Equal(new Dictionary<ActionParameters, double>
            {
                { ActionParameters.AmountToPotLeft, 0.5 },
                { ActionParameters.AmountToPotRight, 0.75 },
                { ActionParameters.PotBeforeActionLeft, 2 },
                { ActionParameters.ExcludeAllin, 1 }
            }, action.Pars);
            // The edits reach only the model that GetModel builds, not the model the view model
            // wraps.
            Assert.Empty(bet.Model.Pars);
        }

        [Fact]
        public void HandStrengthCardsAreNegatedGroupedAndUngrouped()
        {
            var set = new HandStrengthCardCell { FlopHandValueMask = HandValues.Set };
            var undoRedo = new UndoRedoManager();
            var panel = new HandStrengthExpressionPanelViewModel(new HandStrengthCard { Items = { set } }, undoRedo);
            // Filling the trailing empty card offers a new one.
            panel.Cards.Last().GetAllCells().Single().FlopHandValueMask = HandValues.TwoPair;
            panel.Cards.Last().GetAllCells().Single().TurnHandValueMask = HandValues.Trips;
            var (a, b, c) = (panel.Cards[0], panel.Cards[1], panel.Cards[2]);
            Assert.Equal(4, panel.Cards.Count);

            // Starting a selection on c's only cell selects c, so Not applies to c alone.
            panel.OnSelectionInitiated(new SelectionInitiatedArgs { Source = c.GetAllCells().Single() });
            panel.NotCommand.Execute(null);
            b.IsSelected = c.IsSelected = true;
            // And merges the selected b and not-c into one card, which takes first place, ahead of
            // a.
            panel.AndCommand.Execute(null);
            var bAndNotC = panel.Cards[0];
            Assert.Equal(new[] { bAndNotC, a }, panel.Cards.Where(x => !x.IsEmpty));
            bAndNotC.IsSelected = a.IsSelected = true;
            panel.OrCommand.Execute(null);

            // Two levels: the Or group holds the And group.
            Assert.Equal(2, panel.MaxCardsTreeLevel);
            var card = panel.GetModel();
            var nested = (HandStrengthCard)card.Items[0];
            // The Not on c and the And between b and c are saved as a single AndNot operator.
            Assert.Equal(HandStrengthOperators.AndNot, ((HandStrengthCardOperator)nested.Items[1]).Operator);
            var cells = nested.Items.OfType<HandStrengthCardCell>().ToList();
            Assert.Equal((HandValues.TwoPair, HandValues.Trips), (cells[0].FlopHandValueMask, cells[1].TurnHandValueMask));
            Assert.Equal(HandStrengthOperators.Or, ((HandStrengthCardOperator)card.Items[1]).Operator);
            Assert.Equal(HandValues.Set, ((HandStrengthCardCell)card.Items[2]).FlopHandValueMask);

            // Undo reverts only the Or, so the And group is still there.
            undoRedo.Undo();
            Assert.Equal(new[] { bAndNotC, a }, panel.Cards.Where(x => !x.IsEmpty));
            bAndNotC.IsSelected = true;
            panel.UngroupCommand.Execute(null);
            Assert.Equal(3, panel.Cards.Count(x => !x.IsEmpty && x.ContainsSingleCell));
            // The ungrouped cards are all saved, joined by Or.
            var ungrouped = panel.GetModel();
            Assert.Equal(3, ungrouped.GetAllCells().Count());
            Assert.All(ungrouped.Items.OfType<HandStrengthCardOperator>(), x => Assert.Equal(HandStrengthOperators.Or, x.Operator));
        }

        [Fact]
        public async Task AFilterIsTestedOnTheStoredHands()
        {
            await database.BuildStats(DatabaseTests.Hand(1001), DatabaseTests.Hand(1002));
            // Wraps the given actions in one preflop row of an otherwise empty filter.
            static Filter Preflop(params ActionInFilter[] actions) => new Filter
            {
                Name = "Test",
                Streets = { new StreetFilterOptions { Street = Streets.Preflop, ActionRows = { new ActionRow { Actions = actions.ToList() } } } }
            };

            // True marks the action as the checked player's own; the second query needs someone
            // else's raise followed by the player's call.
            var raises = new TestFilterViewModel(Preflop(new ActionInFilter(ActionTypes.Raise, true)));
            await raises.FindMoreHandsAsync();
            var calls = new TestFilterViewModel(Preflop(new ActionInFilter(ActionTypes.Raise, false), new ActionInFilter(ActionTypes.Call, true)));
            await calls.FindMoreHandsAsync();

            Assert.Equal(new long[] { 1001, 1002 }, raises.Hands.Select(x => x.Hand.GameNumber).OrderBy(x => x));
            Assert.All(raises.Hands, x => Assert.Equal("Ann", x.HitedPlayer));
            // Both stored hands were checked, none matched, and no more remain to search.
            Assert.Equal((0, 2, false), (calls.Hands.Count, calls.CheckedHandsCount, calls.HasMoreHands));
            // The constructor alone sets a Message for this hand option, before any search runs.
            Assert.NotNull(new TestFilterViewModel(new Filter { HandOptions = { { (HandOptionParameters)99, 1 } } }).Message);
        }
    }
}
