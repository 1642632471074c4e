/*
 * Covers the live-table side of the HUD. Helper and caption program messages are parsed into
 * hand-start, action and deal data, and actions that arrive before their hand's start are held and
 * then put in a sequence. Panel offsets saved through ConfigHudDeltas are found again for the next
 * hand's HUD. The tests also check how long badge event aggregators live and turn a Party caption
 * message into a dynamic Hand. Offset tests measure on an 800 by 600 table, so a delta of 0.05 in
 * X is 40 pixels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using Common;
using ZenreVex.Database;
using ZenreVex.DataView;
using ZenreVex.Hud;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using Xunit;

namespace CalsaLia.Tests
{
    public class HudTests
    {
        /// <summary>
        /// In a message, FS splits the fields, RS splits the player records and GS splits one
        /// player's values.
        /// </summary>
        private const char FS = (char)31, RS = (char)30, GS = (char)29;

        class Heroname : IHeronameProvider
        {
            public string GetHeroname() => "Hero";
        }

        [Fact]
        public void HelperProgramMessagesGiveHandStartActionsAndDeals()
        {
            const long game = 880001;
            // The action comes before its hand's start: no table yet, and it waits for the start.
            var early = (ActionMessageData)DynamicMessageParser.Parse($"Action{FS}{game}{FS}Bob{FS}2{FS}1", SideSoftware.StarsHelper);
            Assert.Equal(0L, (long)early.TableHwnd);
            Assert.False(EarlyActionsManager.OnMessageReceived(early, out _));

            // Each record gives seat index, name, stack and two flags. Index 0 becomes seat 1, the
            // EmptySeat record is left out, and Carol with no stack gets 0, no position and
            // sitting out.
            string players = $"0{GS}Alice{GS}100.5{GS}3{GS}1{RS}1{GS}EmptySeat{RS}2{GS}Bob{GS}99{GS}2{GS}0{RS}3{GS}Carol{RS}";
            var start = (StartHandMessageData)DynamicMessageParser.Parse($"StartHand{FS}{game}{FS}4242{FS}0.5{FS}1{FS}0{FS}6{FS}{players}", SideSoftware.StarsHelper);
            Assert.Equal(new IntPtr(4242), start.TableHwnd);
            Assert.Equal(new[] { ("Alice", 1, 100.5, Positions.CO, false), ("Bob", 3, 99d, Positions.BTN, true), ("Carol", 4, 0d, Positions.None, true) },
                start.Players.Select(x => (x.Nickname, x.SeatNmb, x.InitialStacksize, x.Position, x.IsSittingOut)));

            // The start releases the held messages through held, and the sequence puts the start
            // first with the early action after it.
            Assert.True(EarlyActionsManager.OnMessageReceived(start, out var held));
            var sequence = new DynamicMessagesSequence(start, held, SideSoftware.StarsHelper);
            Assert.Same(start, sequence.StartHandMessage);
            Assert.Same(early, sequence.Messages[1]);
            Assert.Equal(Rooms.PokerStars, sequence.Room);

            var raise = (ActionMessageData)DynamicMessageParser.Parse($"Action{FS}{game}{FS}Alice{FS}4{FS}3", SideSoftware.StarsHelper);
            // Sent after the start, the same Action format now carries the start's table handle
            // 4242, where the early action had 0.
            Assert.Equal((ActionTypes.Raise, 3d, 4242L), (raise.ActionType, raise.BetAmount, (long)raise.TableHwnd));
            Assert.True(EarlyActionsManager.OnMessageReceived(raise, out _));

            // Street 1 is the flop, followed by its three new cards.
            var flop = (DealMessageData)DynamicMessageParser.Parse($"Deal{FS}{game}{FS}1{FS}Ah{FS}Kd{FS}2c", SideSoftware.StarsHelper);
            Assert.Equal(Streets.Flop, flop.Street);
            Assert.Equal("AhKd2c", string.Concat(flop.NewBoardCards.Select(x => x.Abbreviation)));

            // Caption programs send cents, the handle in hex and the hero's name; the ante goes back on the stacks.
            var caption = (StartHandMessageData)DynamicMessageParser.Parse($"StartHand{FS}880002{FS}1A2B{FS}50{FS}100{FS}10{FS}6{FS}Hero{FS}0{GS}Hero{GS}10000{GS}0{GS}1", SideSoftware.StarsCaption);
            // 100 cents gives a big blind of 1, and Hero's 10000 cents is 100, plus the 10-cent
            // ante back, giving 100.1.
            Assert.Equal((new IntPtr(0x1A2B), 1d, "Hero", 100.1), (caption.TableHwnd, caption.BBAmount, caption.Heroname, caption.Players.Single().InitialStacksize));
        }

        /// <summary>
        /// The offset key for seat 2 is built from the hand's room, table size and game type, so
        /// two hands sharing these share the saved offset.
        /// </summary>
        static HudDeltaParams Panel(Hand hand, Guid element) => new HudDeltaParams(hand.Room, hand.TableSize, hand.GameType, 2, element, false);

        [Fact]
        public void AnOffsetSavedAtATableMovesThePanelAtTheTablesNextHud()
        {
            // The hands fall in the default game types, which the offsets are kept by.
            Hand first = Hand.FromHandHistory(HandHistoryParserTests.Cash), next = Hand.FromHandHistory(HandHistoryParserTests.Cash);
            var size = new Size(800, 600);
            var element = Guid.NewGuid();
            Point origin = HudDeltaHelper.GetPosition(Panel(first, element), size, 5, 5);

            ConfigHudDeltas.I.ShiftDelta(Panel(first, element), new Point(0.05, 0));

            // A 0.05 shift of the 800-pixel width is 40 pixels, found through the second hand's
            // key.
            Assert.Equal(origin.X + 40, HudDeltaHelper.GetPosition(Panel(next, element), size, 5, 5).X, 6);
        }

        [Fact]
        public void AHudBuildsTwiceAtATableForAHandWithNoGameTypeAfterAPanelWasDragged()
        {
            // The settings' game types cover no hand: each gets an option without a game type.
            Hand untyped = Hand.FromHandHistory(new StringBuilder(HandHistoryParserTests.Cash), null, new GameTypeOption(), null, false, true);
            Hand typed = Hand.FromHandHistory(HandHistoryParserTests.Cash);
            var size = new Size(800, 600);
            var element = Guid.NewGuid();
            Point origin = HudDeltaHelper.GetPosition(Panel(untyped, element), size, 5, 5);

            ConfigHudDeltas.I.ShiftDelta(Panel(untyped, element), new Point(0.05, 0));

            // The offset saved for the untyped hand applies to it again but not to the typed hand,
            // whose key differs.
            Assert.Equal(origin.X + 40, HudDeltaHelper.GetPosition(Panel(untyped, element), size, 5, 5).X, 6);
            Assert.Equal(origin, HudDeltaHelper.GetPosition(Panel(typed, element), size, 5, 5));
        }

        [Fact]
        public void AHudsBadgeAggregatorIsLetGoWithTheHudAndHeardWhileItLives()
        {
            var player = "Ann".ToNicknameRoom(Rooms.PokerStars);
            var kept = new PlayerBadgeActivatedEventAggregator();
            var activated = new List<int>();
            kept.Subscribe(7, player, null, x => activated.Add(7));
            WeakReference dropped = null;
            // This aggregator is referenced only inside the thread's delegate, so after Join
            // nothing but the weak reference points at it.
            var hud = new Thread(() => dropped = new WeakReference(new PlayerBadgeActivatedEventAggregator()));
            hud.Start();
            hud.Join();

            GC.Collect();
            GC.WaitForPendingFinalizers();
            // Published through the global event aggregator, where the live aggregator's
            // subscriber for badge 7 hears it.
            Workflow.EventAggregator.GetEvent<PlayerBadgeActivated>().Publish(new PlayersBadgeEventArgs(player, 7, new GameTypeOption()));

            Assert.False(dropped.IsAlive);
            Assert.Equal(new[] { 7 }, activated);
            // Keeps kept reachable up to here, so the collection above cannot remove it before the
            // publish.
            GC.KeepAlive(kept);
        }

        [Fact]
        public void PartyCaptionMessageBecomesAHandWithoutTheCashPlayerSittingOut()
        {
            // HANDLE gives the table handle in hex and SITOUT a seat bit mask, ahead of the room's
            // own hand history text.
            string msg = string.Join("\r\n",
                "HANDLE=1A2B", "SITOUT=4", "#Game No. 2191606",
                "***** Hand History for Game 2191606 *****",
                "$0.05/$0.10 USD NL Texas Hold'em - Monday, January 02, 20:17:23 EST 2017",
                "Table Chester (Real Money)",
                "Seat 1 is the button",
                "Total number of players : 4/6",
                "Seat 1: Alice ( $10 USD )", "Seat 2: Bob ( $10 USD )", "Seat 3: Carol ( $10 USD )", "Seat 4: Hero ( $12.50 USD )",
                "Bob posts small blind [$0.05 USD].",
                "Hero posts big blind [$0.10 USD].",
                "** Dealing down cards **",
                "Dealt to Hero [  Ah Kd ]",
                "Alice raises [$0.30 USD]",
                "Bob calls [$0.25 USD]",
                "Hero raises [$1 USD]");
            var helper = new DynamicHandHelperPartyCaption(new Heroname(), new RegHelper_EveryoneFish());

            Hand hand = helper.OnReceived(msg);

            Assert.Equal((2191606L, Rooms.PartyPoker, new IntPtr(0x1A2B), SideSoftware.PartyCaption), (hand.GameNumber, hand.Room, hand.TableHwnd, hand.SideSoftware));
            Assert.True(hand.IsDynamic && hand.IsStartupDynamicHand && !hand.IsInInitialState);
            // Seat 3 sits out (bit 2 of the mask) and has not acted, so the cash hand drops him.
            Assert.Equal(new[] { "Alice", "Bob", "Hero" }, hand.Players.Select(x => x.Nickname));
            Assert.Equal("Hero", hand.Heroname);
            // The blinds are not among the actions. Bob's call is 0.25 on top of his 0.05, and
            // Hero's $1 raise comes out as 1.1 together with his 0.10 blind.
            Assert.Equal(new[] { 0.3, 0.25, 1.1 }, hand.GetAllActions().Select(x => x.Amount));
            // Reading the same message again with this helper gives a hand that is no longer the
            // startup one.
            Assert.False(helper.OnReceived(msg).IsStartupDynamicHand);
        }
    }
}
