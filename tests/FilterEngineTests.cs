/*
 * Tests the filter engine in four parts: hand-strength expressions evaluated against a converted
 * live hand, draw evaluation, board texture masks, and the graph of prepared filters that gives
 * each player a case or an opportunity. Hand strength is written as an expression over named cells
 * such as c1 and c2, joined by && and ||, and built with Expression. Filters for the graph test
 * are built from rows of actions, where P marks the player's own action and V a villain's. They
 * are registered in Workflow before PreparedFiltersRepository builds the graph.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using JalriVo;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.Import;
using ZenreVex.Live;
using ZenreVex.ParseAndProcess;
using ZenreVex.Model;
using ZenreVex.Poker;
using Xunit;
using static CalsaLia.Tests.LiveHands;

namespace CalsaLia.Tests
{
    public class FilterEngineTests
    {
        /// <summary>
        /// The expression refers to cells by the keys added to Cells. An empty expression with no
        /// cells is allowed too.
        /// </summary>
        static HandStrengthProxy Expression(string expression, params (string Key, HandStrengthCardCell Cell)[] cells)
        {
            var proxy = new HandStrengthProxy { Exression = expression };
            foreach (var (key, cell) in cells)
                proxy.Cells.Add(key, cell);
            return proxy;
        }

        [Fact]
        public void HandStrengthAnalyzerMatchesMadeHandsOnTheFlop()
        {
            // Hero's aces flop a set on Ac7d2s.
            var hand = new LiveActionsToHandConverter().Convert(Make("AhAd",
                Act(4, ActionType.Fold), Act(1, ActionType.Fold), Act(2, ActionType.Call, 0.5), Act(3, ActionType.Check),
                new DealLive { Street = Street.Flop, Board = "Ac7d2s" }, Act(2, ActionType.Check), Act(3, ActionType.Bet, 1.5), Act(2, ActionType.Fold)));
            var analyzer = new HandStrengthAnalyzer(hand);
            var set = new HandStrengthCardCell { FlopHandValueMask = HandValues.Set };
            var twoPair = new HandStrengthCardCell { FlopHandValueMask = HandValues.TwoPair };
            var aceHighFlop = new HandStrengthCardCell { FlopBoardMask = FlopBoard.HighCardA };

            // C holds the aces, so the set cell matches for C. B and an unknown name do not match,
            // while the empty expression matches even for Nobody.
            Assert.True(analyzer.HitsCase(Expression("c1", ("c1", set)), "C"));
            Assert.False(analyzer.HitsCase(Expression("c1", ("c1", twoPair)), "C"));
            Assert.True(analyzer.HitsCase(Expression("c1 && c2", ("c1", set), ("c2", aceHighFlop)), "C"));
            Assert.True(analyzer.HitsCase(Expression("c1 || c2", ("c1", twoPair), ("c2", set)), "C"));
            Assert.False(analyzer.HitsCase(Expression("c1", ("c1", set)), "B"));
            Assert.False(analyzer.HitsCase(Expression("c1", ("c1", set)), "Nobody"));
            Assert.True(analyzer.HitsCase(Expression(""), "Nobody"));

            // CheckHandForFilter reports the same outcome through its Case flag.
            var result = analyzer.CheckHandForFilter(Expression("c1", ("c1", twoPair)), "C");
            Assert.False(result.Case);
        }

        [Fact]
        public void DrawsOnTheFlop()
        {
            // AhKh on Qh7h2c is a flush draw led by the ace. With one heart on the board it is
            // only a backdoor draw, and a single heart in hand with three on board still counts as
            // a flush draw.
            var flushDraw = new DrawEvaluate_Holdem("AhKh".ReadCards(), "Qh7h2c".ReadCards()).Evaluate();
            Assert.True(flushDraw.FlushDraw);
            Assert.True(flushDraw.AhighInFDro);

            Assert.True(new DrawEvaluate_Holdem("AhKh".ReadCards(), "Qh7c2d".ReadCards()).Evaluate().Backdoor);
            Assert.True(new DrawEvaluate_Holdem("Ah9c".ReadCards(), "Kh7h2h".ReadCards()).Evaluate().FlushDraw);

            // 9-8 with 7-6 is open-ended. With 6-5 only a 7 fills, which is a gutshot and is not
            // counted as StraightDraw.
            var openEnded = new DrawEvaluate_Holdem("9h8d".ReadCards(), "7c6s2h".ReadCards()).Evaluate();
            Assert.True(openEnded.StraightDraw);
            Assert.False(openEnded.FlushDraw);

            var gutshot = new DrawEvaluate_Holdem("9h8d".ReadCards(), "6c5s2h".ReadCards()).Evaluate();
            Assert.True(gutshot.Gutshot);
            Assert.False(gutshot.StraightDraw);

            // With five board cards, no draw is reported.
            var river = new DrawEvaluate_Holdem("9h8d".ReadCards(), "7c6s2hKhQh".ReadCards()).Evaluate();
            Assert.False(river.StraightDraw || river.Gutshot || river.FlushDraw);
        }

        [Fact]
        public void BoardMasksDescribeTheTexture()
        {
            // Flags combine, so AhKh2h is ace-high, has K as its second card and is monotone.
            var monotone = BoardToMaskConverter.GetFlopMask(new Board("AhKh2h"));
            Assert.True(monotone.HasFlag(FlopBoard.HighCardA));
            Assert.True(monotone.HasFlag(FlopBoard.SecondCardK));
            Assert.True(monotone.HasFlag(FlopBoard.AllThreeCardsOfOneSuit));

            var connected = BoardToMaskConverter.GetFlopMask(new Board("9h8d7c"));
            Assert.True(connected.HasFlag(FlopBoard.AllThreeCardsInARow));
            Assert.True(connected.HasFlag(FlopBoard.AllThreeCardsOfDifferrentSuit));
            Assert.False(connected.HasFlag(FlopBoard.AllThreeCardsOfOneSuit));

            Assert.True(BoardToMaskConverter.GetTurnMask(new Board("KhKd5s5c")).HasFlag(TurnBoard.xxyy));
            Assert.True(BoardToMaskConverter.GetRiverMask(new Board("KhKdKs5c5d")).HasFlag(RiverBoard.xxxyy));
            // A three-card board gives an empty turn mask.
            Assert.Equal((TurnBoard)0, BoardToMaskConverter.GetTurnMask(new Board("9h8d7c")));
        }
    

        /// <summary>
        /// Each tuple becomes one StreetFilterOptions and each inner array one ActionRow, in the
        /// order given.
        /// </summary>
        static Filter Filter(int id, params (Streets Street, ActionInFilter[][] Rows)[] streets)
        {
            var filter = new Filter { Id = id, Name = "filter " + id };
            foreach (var (street, rows) in streets)
            {
                var options = new StreetFilterOptions { Street = street };
                foreach (var row in rows)
                    options.ActionRows.Add(new ActionRow { Actions = row.ToList() });
                filter.Streets.Add(options);
            }
            return filter;
        }

        static ActionInFilter[] Row(params ActionInFilter[] actions) => actions;

        static ActionInFilter P(ActionTypes type) => new ActionInFilter(type, true);

        static ActionInFilter V(ActionTypes type) => new ActionInFilter(type, false);

        [Fact]
        public void TheFiltersGraphGivesEachPlayerCasesAndOpportunities()
        {
            // VPIP is any hero call or raise, either first in or after a villain raise. PFR is a
            // single hero raise. C-bet is a preflop raise and then a flop bet. Check-raise is
            // calling a raise, then checking, facing a bet and raising on the flop.
            var vpip = Filter(1, (Streets.Preflop, new[] { Row(P(ActionTypes.Call)), Row(P(ActionTypes.Raise)), Row(V(ActionTypes.Raise), P(ActionTypes.Call)), Row(V(ActionTypes.Raise), P(ActionTypes.Raise)) }));
            var pfr = Filter(2, (Streets.Preflop, new[] { Row(P(ActionTypes.Raise)) }));
            var cbet = Filter(3, (Streets.Preflop, new[] { Row(P(ActionTypes.Raise)) }), (Streets.Flop, new[] { Row(P(ActionTypes.Bet)) }));
            var checkRaise = Filter(4, (Streets.Preflop, new[] { Row(V(ActionTypes.Raise), P(ActionTypes.Call)) }), (Streets.Flop, new[] { Row(P(ActionTypes.Check), V(ActionTypes.Bet), P(ActionTypes.Raise)) }));
            var unknownOption = Filter(5, (Streets.Preflop, new[] { Row(P(ActionTypes.Raise)) }));
            // Option value 99 is cast into HandOptionParameters. This filter gets no node in the
            // graph, so FiltersCount is 4.
            unknownOption.HandOptions.Add((HandOptionParameters)99, 1);
            var filters = new Repository<Filter>();
            foreach (var filter in new[] { cbet, vpip, pfr, checkRaise, unknownOption })
                filters.AddObject(filter);
            Workflow.RegisterInstance(filters);

            // The graph is built after the repository is registered. Cbet was added first, yet it
            // still ends up as a child of PFR.
            var graph = new PreparedFiltersRepository().GetFiltersGraphToImport(null);
            var hand = Hand.FromHandHistory(HandHistoryParserTests.Cash);
            // Per-player filter data is keyed by nickname and then by filter id. A missing id
            // means the filter did not apply, which CaseOpp shows as -.
            var datas = new BuildStatsDataHelper().GetBuildStatsHandData(hand, new List<FilterGroupProxy>(), graph).PlayerDatas
                .ToDictionary(x => x.Player.Nickname, x => x.FilterDatas);

            // A c-bet can only be made by the preflop raiser, so it is checked under that case.
            Assert.Equal(4, graph.FiltersCount);
            Assert.Same(cbet, graph.FindNode(pfr).ChildNodesCase.Single().Filter);
            Assert.Null(graph.FindNode(unknownOption));
            string CaseOpp(string player, Filter filter) => datas[player].TryGetValue(filter.Id, out var data)
                ? (data.HitCaseOpp.Case ? "case" : "opp") : "-";
            // Utg and Small had a chance to put money in and did not, Btn Guy raised, and Big
            // called the raise.
            Assert.Equal(new[] { "opp", "case", "opp", "case" }, new[] { "Utg", "Btn Guy", "Small", "Big" }.Select(x => CaseOpp(x, vpip)));
            Assert.Equal(new[] { "opp", "case", "-", "-" }, new[] { "Utg", "Btn Guy", "Small", "Big" }.Select(x => CaseOpp(x, pfr)));
            Assert.Equal(new[] { "-", "case", "-", "-" }, new[] { "Utg", "Btn Guy", "Small", "Big" }.Select(x => CaseOpp(x, cbet)));
            Assert.Equal(new[] { "-", "-", "-", "case" }, new[] { "Utg", "Btn Guy", "Small", "Big" }.Select(x => CaseOpp(x, checkRaise)));

            // Big's VPIP hit is the call, and the next action after it is a flop check.
            var bigsCall = datas["Big"][vpip.Id];
            Assert.Equal(ActionTypes.Call, bigsCall.HitedAction.Type);
            Assert.Equal(ActionTypes.Check, bigsCall.NextHerosAction.Type);
            // The big blind was in the pot before the call, so the call's profit is a big blind more.
            Assert.Equal(hand.FindPlayer("Big").AmountWonInHand + 1, bigsCall.ActionProfit, 6);
        }
    }
}
