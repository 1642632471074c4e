/*
 * Tests exporting weighted preflop ranges to text, reading a converted live all-in hand through a
 * VPIP filter into preflop diagram cells, choosing which player a diagram hand is viewed from, and
 * classifying filters by street and action. Range() and Vpip() are shared helpers, and the live
 * hand comes from AllInPreflop through the static LiveHands import. One test builds statistics in
 * a DatabaseTests fixture and then removes the PokerStars hero names it leaves behind.
 */
using System.Linq;
using System.Threading.Tasks;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.DataView.Services;
using ZenreVex.Import;
using ZenreVex.Live;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.Poker.Entities;
using Xunit;
using static CalsaLia.Tests.LiveHands;

namespace CalsaLia.Tests
{
    public class RangeExportTests
    {
        // AA, AKs, AQs, KK with their weights in the range.
        static WeightedPreflopCell[] Range() => new[] { (0, 1.0), (1, 0.456), (2, 0.46), (14, 0.25) }
            .Select(x => new WeightedPreflopCell(new PreflopRangeCellHoldem(x.Item1), x.Item2)).ToArray();

        [Fact]
        public void CardrunnersEvGroupsHandsOfOneWeight()
        {
            // Weights become whole percentages. 0.456 and 0.46 both show as 46, so AKs and AQs
            // share one bracket, while KK at 0.25 gets its own [25].
            Assert.Equal("[100]AA[/100], [46]AKs, AQs[/46], [25]KK[/25]",
                PreflopDiagramExportHelper.Export(Range(), ExportPreflopRangeFormats.CardrunnersEV).ToString());
            // An empty range exports to an empty string.
            Assert.Equal("", new CrevSolverExporter().Export(new WeightedPreflopCell[0]).ToString());
        }

        [Fact]
        public void SimplePostflopWritesEachHandWithItsWeight()
        {
            // A weight of 1.0 leaves the hand bare, and any other weight follows it as the
            // fraction given.
            Assert.Equal("AA, AKs:0.456, AQs:0.46, KK:0.25",
                PreflopDiagramExportHelper.Export(Range(), ExportPreflopRangeFormats.SimplePostflop).ToString());
        }

        /// <summary>
        /// Calls or raises preflop, first in or after a villain's raise.
        /// </summary>
        static Filter Vpip()
        {
            // The two loops add four action rows: a call or a raise either as the first action or
            // after a raise flagged false. Either way of entering the pot matches.
            var preflop = new StreetFilterOptions { Street = Streets.Preflop };
            foreach (var villainRaises in new[] { false, true })
                foreach (var type in new[] { ActionTypes.Call, ActionTypes.Raise })
                    preflop.ActionRows.Add(new ActionRow { Actions = (villainRaises ? new[] { new ActionInFilter(ActionTypes.Raise, false) } : new ActionInFilter[0]).Append(new ActionInFilter(type, true)).ToList() });
            var vpip = new Filter { Name = "VPIP" };
            vpip.Streets.Add(preflop);
            return vpip;
        }

        [Fact]
        public void ThePreflopDiagramPutsAHandInTheCellAndSideOfThePlayersCards()
        {
            // D raises with KK, C re-raises all in with AA, D calls.
            var hand = new LiveActionsToHandConverter().Convert(AllInPreflop());
            // The diagram lists hands by this id, so the assertions below look for 7.
            hand.IdInDatabase = 7;
            var filter = Vpip();
            PreflopDiagramDataMemoryLight Diagram(string nickname) =>
                new StatData().Update(new FilterCheckProxy(filter).Check(hand, hand.FindPlayer(nickname))).GetPreflopDiagramData();

            // Cell 0 is AA and cell 14 is KK, as Range's comment shows. C's re-raise with aces
            // lands in cell 0 and in no call hands.
            var aces = Diagram("C").GetDataProxy(false, 0, true, null, true, true);
            Assert.Equal(new[] { 7 }, aces.GetHands(false, 0));
            Assert.Empty(aces.CallHands);
            Assert.Equal(new[] { 7 }, Diagram("D").GetDataProxy(false, 0, true, null, true, true).GetHands(false, 14));
            // A range of aces only leaves his kings out.
            var acesOnly = new PreflopRangeHoldem();
            acesOnly.AddHandNumber(0);
            // With a range holding only cell 0, D's kings drop out of the raise hands.
            Assert.Empty(Diagram("D").GetDataProxy(false, 0, true, acesOnly.Range, true, true).RaiseHands);
        }

        [Fact]
        public async Task AVpipChartHoldsTheCallAndRaiseHandsAndNoFold()
        {
            // Ann raises with 9c9d and Cid calls with 7h2h; then Cid, the hero, folds 7c2d to a raise.
            string cidFolds = DatabaseTests.Hand(1002).Replace("*** HOLE CARDS ***", "*** HOLE CARDS ***\nDealt to Cid [7c 2d]");
            using (var database = new DatabaseTests())
            {
                try
                {
                    // Hand 1002 gets a dealt line so that Cid holds 7c2d there, and 1001 has Cid
                    // call with 7h2h.
                    await database.BuildStats(HandStrengthFilterTests.Hand(1001, "9h 7d 2c", 0.3), cidFolds);
                    PreflopDiagramDataProxy Chart(string nickname) => DatabaseTests.Stat(nickname, 1).GetPreflopDiagramData().GetDataProxy(false, 0, true, null, false, true);

                    // Only Cid's call with 7h2h lands in a cell; his fold in 1002 adds neither a
                    // call nor a raise.
                    Assert.Equal(new[] { (byte)new PocketCards("7h2h").GetPreflopCellNmb() }, Chart("Cid").CallHands.Keys);
                    Assert.Empty(Chart("Cid").RaiseHands);
                    Assert.Equal(new[] { (byte)new PocketCards("9c9d").GetPreflopCellNmb() }, Chart("Ann").RaiseHands.Keys);
                }
                finally
                {
                    // The PokerStars hero names are removed even when an assertion fails, so later
                    // tests start without them.
                    ConfigHeronames.I.Heronames.Remove(Rooms.PokerStars);
                }
            }
        }

        [Fact]
        public void AHandOfADiagramCellIsSeenFromThePlayerWhoHitTheFilterWithThoseCards()
        {
            var hand = new LiveActionsToHandConverter().Convert(AllInPreflop());
            // Builds view props for hand 7 with A as the given player, then asks to find the
            // player whose raise with the given cell hit the VPIP filter.
            HandIdViewProps Props(int cellNmb) => HandIdViewProps.Create(7).Player("A").DetectPlayerBasedOnFilter(true)
                .DetectedByFilterPlayerHitedAction(ActionTypes.Raise).DetectedByFilterPlayerPocketHandCellNmb(cellNmb).CustomFilter(Vpip()).Build();

            // Cell 0 (AA) finds C and cell 14 (KK) finds D. No player raised with cell 1 (AKs), so
            // the given player A stays in focus.
            Assert.Equal("C", Props(0).ToHandViewProps(hand).PlayerInFocus);
            Assert.Equal("D", Props(14).ToHandViewProps(hand).PlayerInFocus);
            Assert.Equal("A", Props(1).ToHandViewProps(hand).PlayerInFocus);
        }

        [Fact]
        public void AStatPopupIsPreflopForAFilterEndingPreflopAndLaidOutForLimpsWhenItOnlyCalls()
        {
            // The limp filter is a single preflop call. The second filter raises preflop and then
            // bets the flop.
            var limp = new Filter();
            limp.Streets.Add(new StreetFilterOptions { Street = Streets.Preflop, ActionRows = { new ActionRow { Actions = { new ActionInFilter(ActionTypes.Call, true) } } } });
            var cbet = new Filter();
            cbet.Streets.Add(new StreetFilterOptions { Street = Streets.Preflop, ActionRows = { new ActionRow { Actions = { new ActionInFilter(ActionTypes.Raise, true) } } } });
            cbet.Streets.Add(new StreetFilterOptions { Street = Streets.Flop, ActionRows = { new ActionRow { Actions = { new ActionInFilter(ActionTypes.Bet, true) } } } });

            Assert.True(limp.IsPreflopFilter());
            Assert.True(limp.ContainsOnlyPreflopCallActions());
            Assert.False(Vpip().ContainsOnlyPreflopCallActions());
            Assert.False(cbet.IsPreflopFilter());
            // That filter ends on a flop bet, so its last action is not a raise.
            Assert.False(cbet.IsLastPlayersActionRaise());
        }
    }
}
