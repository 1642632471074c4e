/*
 * Turns the message stream of one table into Hand objects. GetHand keeps a short list of recent
 * games keyed by game number, appends each sequence's messages under a lock and passes a snapshot
 * to BuildHand. BuildHand reads the table window's title for the name and game type, seats the
 * players from the first message and replays the rest as actions and streets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Hud;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Dynamic.Implementations.Generic
{
    /// <summary>
    /// Builds the hands of one table from a helper program's messages: the StartHand message of a
    /// game gives the seats and blinds, the table window's title its name and game, and every
    /// later Action or Deal message of the game is added in the order received.
    /// </summary>
    public class HandFromMessageManager
    {
        /// <summary>
        /// Games kept for their later messages; older ones are forgotten.
        /// </summary>
        private const int KeptGamesCount = 5;

        private readonly Rooms room;
        private readonly SideSoftware sideSoftware;
        private readonly IHeronameProvider heronameProvider;
        private readonly ITableTitleDataHelper tableTitleDataHelper;
        private readonly IVerifyTableTitle verifyTableTitle;

        /// <summary>
        /// The list is in start order, so trimming at index 0 drops the oldest game: starting a
        /// sixth game forgets the first.
        /// </summary>
        private readonly List<KeyValuePair<long, List<IDynamicMessageData>>> games = new List<KeyValuePair<long, List<IDynamicMessageData>>>();

        public HandFromMessageManager(Rooms room, SideSoftware sideSoftware, IHeronameProvider heronameProvider, ITableTitleDataHelper tableTitleDataHelper, IVerifyTableTitle verifyTableTitle)
        {
            this.room = room;
            this.sideSoftware = sideSoftware;
            this.heronameProvider = heronameProvider;
            this.tableTitleDataHelper = tableTitleDataHelper;
            this.verifyTableTitle = verifyTableTitle;
        }

        /// <summary>
        /// The game's hand with every message received so far, the sequence's included; not
        /// processed yet. Throws for messages of a game whose StartHand was not received.
        /// </summary>
        public Hand GetHand(DynamicMessagesSequence msg)
        {
            List<IDynamicMessageData> messages;
            lock (games)
            {
                // A startup message restarts its game: earlier messages under the same number are
                // dropped before a fresh empty list is added at the end.
                if (msg.IsStarupMessage)
                {
                    games.RemoveAll(x => x.Key == msg.GameNumber);
                    games.Add(new KeyValuePair<long, List<IDynamicMessageData>>(msg.GameNumber, new List<IDynamicMessageData>()));
                    if (games.Count > KeptGamesCount)
                        games.RemoveAt(0);
                }

                // A default pair has a null Value, so a game never started, or already trimmed
                // away, throws here instead of building a hand without its StartHand.
                messages = games.FirstOrDefault(x => x.Key == msg.GameNumber).Value
                           ?? throw new InvalidOperationException($"No StartHand message received for game #{msg.GameNumber} {msg}");
                messages.AddRange(msg.Messages);
                // The snapshot lets BuildHand run outside the lock while later sequences keep
                // appending to the stored list.
                messages = messages.ToList();
            }

            return BuildHand(messages, msg);
        }

        private Hand BuildHand(List<IDynamicMessageData> messages, DynamicMessagesSequence msg)
        {
            // The first message of a game is taken to be its StartHand; the cast throws if a
            // startup sequence began with anything else.
            var start = (StartHandMessageData)messages[0];
            var tableTitle = WinApiHelper.GetWindowTitle(start.TableHwnd);
            // The table window's current title is checked, so a title the room's checker rejects
            // throws instead of yielding a hand.
            if (!verifyTableTitle.IsTableTitle(tableTitle))
                throw new InvalidOperationException($"The window of game #{start.GameNumber} is not a {room} table: \"{tableTitle}\"");

            var titleData = tableTitleDataHelper.GetTableTitleData(tableTitle);
            var hand = new Hand
            {
                GameNumber = start.GameNumber,
                DatePlayed = DateTime.Now,
                TableName = tableTitleDataHelper.GetTableName(tableTitle),
                TableTitle = tableTitle,
                TableSize = start.TableSize,
                Room = room,
                SBAmount = start.SBAmount,
                BBAmount = start.BBAmount,
                Ante = start.Ante,
                IsTourney = titleData.IsTourney,
                IsOmaha = titleData.IsOmaha,
                IsLimit = titleData.IsLimit,
                IsPotLimit = titleData.IsPotLimit,
                IsCap = titleData.IsCap,
                IsDynamic = true,
                TableHwnd = start.TableHwnd,
                SideSoftware = sideSoftware,
                DynamicMessage = msg
            };
            // Tournament hands get only the table size and a buy-in turned from cents into
            // currency units, e.g. 1100 cents gives 11.
            if (hand.IsTourney)
                hand.TournamentInfo = new HandTournamentInfo { TableSize = start.TableSize, BuyIn = titleData.BuyinInCents / 100D };

            // The startup message's hero name wins; the provider is asked only when it is null.
            var heroname = start.Heroname ?? heronameProvider.GetHeroname();
            var players = start.Players ?? new List<PlayerMessageData>();
            // Heads-up the button posts the small blind.
            var buttonPostsSmallBlind = players.Count(x => !x.IsSittingOut) == 2 && players.All(x => x.Position != Positions.SB);
            // Example: two active players at BTN and BB with no SB makes the BTN seat the first
            // small-blind poster; sitting-out players never post.
            foreach (var player in players)
            {
                hand.Players.Add(new PlayerInHand(hand)
                {
                    SeatNmb = player.SeatNmb,
                    Nickname = player.Nickname,
                    InitialStacksize = player.InitialStacksize,
                    IsSittingOut = player.IsSittingOut,
                    IsDealer = player.Position == Positions.BTN,
                    PostedSmallBlindFirst = !player.IsSittingOut && (player.Position == Positions.SB || buttonPostsSmallBlind && player.Position == Positions.BTN),
                    PostedBigBlindFirst = !player.IsSittingOut && player.Position == Positions.BB,
                    IsHero = player.Nickname == heroname
                });
            }

            var street = new StreetData { Street = Streets.Preflop };
            hand.StreetDatas.Add(street);
            foreach (var message in messages.Skip(1))
            {
                switch (message)
                {
                    case ActionMessageData action:
                        street.Actions.Add(new ActionInHand { Type = action.ActionType, Amount = action.BetAmount, Nickname = action.Nickname });
                        break;
                    // A Deal for the current or an earlier street is ignored, so a repeated deal
                    // opens no second street and later actions stay on the latest one.
                    case DealMessageData deal when deal.Street > street.Street:
                        street = new StreetData { Street = deal.Street, StreetBoardCards = deal.NewBoardCards?.ToList() };
                        hand.StreetDatas.Add(street);
                        break;
                }
            }

            hand.IsInInitialState = !hand.StreetDatas.Any(x => x.Actions.Count > 0);
            // The first configured game type whose rule matches the hand is used; a null GameType
            // is skipped, and no match gives a new empty option.
            hand.GameTypeOption = ConfigGameTypes.I.GameTypes.FirstOrDefault(x => x.GameType?.Hits(hand) == true) ?? new GameTypeOption();
            return hand;
        }
    }
}
