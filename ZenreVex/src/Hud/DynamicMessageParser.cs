using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Turns the separator-delimited text messages from side software into typed StartHand, Action
    /// and Deal records. The first field picks the message type, and the second field is always the
    /// game number. A StartHand message records its table handle in the static map, keyed by that
    /// game number, and later Action and Deal messages for the same game look the handle up there,
    /// so a game's StartHand must be parsed first.
    /// </summary>
    public class DynamicMessageParser
    {
        /// <summary>
        /// FS splits a message into fields, RequireFS splits the player block into player records,
        /// and GS splits one player record into its fields.
        /// </summary>
        private const char FS = (char) 31;
        private const char RequireFS = (char) 30;
        private const char GS = (char) 29;
        /// <summary>
        /// Holds the table handle for each game number. It is filled only by StartHand messages and
        /// read by Action and Deal messages.
        /// </summary>
        private static Dictionary<long, IntPtr> dictionary = new Dictionary<long, IntPtr>();

        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IDynamicMessageData Parse(string msg, SideSoftware sideSoftware)
        {
            List<string> actionStrokes = msg.Split(FS).ToList();

            StartHandMessageData result;

            //parse header
            DynamicMessageTypes messageType = GetMessageType(actionStrokes[0]);
            // A StartHand falls through to the player parsing after this chain. Action and Deal
            // return from inside their branches, and unknown types have already thrown in
            // GetMessageType.
            if (messageType == DynamicMessageTypes.StartHand)
            {
                result = new StartHandMessageData
                {
                    Type = DynamicMessageTypes.StartHand,
                    GameNumber = Convert.ToInt64(actionStrokes[1]),
                    TableHwnd = sideSoftware.IsCaption() ? new IntPtr(long.Parse(actionStrokes[2], NumberStyles.HexNumber)) : new IntPtr(long.Parse(actionStrokes[2])),
                    SBAmount = sideSoftware.IsCaption() ? actionStrokes[3].ToInt() / 100.0 : Convert.ToDouble(actionStrokes[3], CultureInfo.InvariantCulture),
                    BBAmount = sideSoftware.IsCaption() ? actionStrokes[4].ToInt() / 100.0 : Convert.ToDouble(actionStrokes[4], CultureInfo.InvariantCulture),
                    Ante = sideSoftware.IsCaption() ? actionStrokes[5].ToInt() / 100.0 : Convert.ToDouble(actionStrokes[5], CultureInfo.InvariantCulture),
                    TableSize = Convert.ToInt32(actionStrokes[6]),
                    OriginalMessage = msg,
                };
            }
            else if (messageType == DynamicMessageTypes.Action)
            {
                var actionMsg = new ActionMessageData
                {
                    Type = DynamicMessageTypes.Action,
                    GameNumber = Convert.ToInt64(actionStrokes[1]),
                    Nickname = actionStrokes[2].Trim(),
                    OriginalMessage = msg,
                    ActionType = GetActionType(actionStrokes[3]),                    
                };
                // Trim has already run, so a nickname made only of spaces also ends up here.
                if (String.IsNullOrWhiteSpace(actionMsg.Nickname))
                    throw new InvalidDataException($"Can't read nickname from dynamic action message = '{msg}'");

                actionMsg.TableHwnd = dictionary.GetValue(actionMsg.GameNumber);

                // Checks carry no amount field, so field 4 is read only for other actions. A blank
                // field there gives a bet of 0.
                if (actionMsg.ActionType != ActionTypes.Check)
                {
                    actionMsg.BetAmount = String.IsNullOrWhiteSpace(actionStrokes[4]) ? 0 : sideSoftware.IsCaption() ? actionStrokes[4].ToInt() / 100.0 : Convert.ToDouble(actionStrokes[4], CultureInfo.InvariantCulture);
                }

                return actionMsg;
            }
            else if (messageType == DynamicMessageTypes.Deal)
            {
                var dealMsg = new DealMessageData
                {
                    Type = DynamicMessageTypes.Deal,
                    GameNumber = Convert.ToInt64(actionStrokes[1]),
                    Street = (Streets) (Convert.ToInt32(actionStrokes[2]) + 2),
                    OriginalMessage = msg,
                };
                dealMsg.TableHwnd = dictionary.GetValue(dealMsg.GameNumber);

                string board = null;
                // Every field from index 3 on is joined into one board string, and board stays
                // null if there are none.
                for (int i = 3; i < actionStrokes.Count; i++)
                {
                    board += actionStrokes[i].Trim();
                }

                if (sideSoftware == SideSoftware.PacificCaption || sideSoftware == SideSoftware.FullTiltCaption)
                {
                    board = dealMsg.Street == Streets.Flop ? "AsAdAh" : dealMsg.Street == Streets.Turn ? "Ac" : "2c";
                }

                if (sideSoftware == SideSoftware.WPNTools || sideSoftware == SideSoftware.IPokerTools)
                {
                    // These sources write a ten as "10", so "10h" becomes "Th" before the cards
                    // are parsed.
                    if (board != null)
                        board = board.Replace("10", "T");
                }

                // Only a single two-character card, or any string on the flop, is turned into
                // cards. On other streets, a longer string adds no board cards.
                if (board != null && (board.Length == 2 || dealMsg.Street == Streets.Flop))
                {
                    var cards = board.Trim().Remove("\0").GetCards();
                    if (cards?.Count > 0)
                    {
                        dealMsg.NewBoardCards.AddRange(cards);
                    }
                }
                
                return dealMsg;
            }
            else
                throw new NotImplementedException();

            // On Caption sources the hero name takes field 7, which moves the player block to
            // field 8. Other sources have the player block at field 7.
            if (sideSoftware.IsCaption())
            {
                result.Heroname = actionStrokes[7];
            }

            string playerDataOffset = sideSoftware.IsCaption() ? actionStrokes[8] : actionStrokes[7];
            var records = playerDataOffset.Split(RequireFS).Where(x => !string.IsNullOrEmpty(x));

            foreach (string record in records)
            {
                var player = ParsePlayerRecord(record, sideSoftware);
                // ParsePlayerRecord returns null for empty, short or rejected seats, and those are
                // left out of Players.
                if (player == default(PlayerMessageData))
                    continue;
                result.Players.Add(player);
            }

            if (sideSoftware.IsCaption())
            {
                // On Caption sources the ante goes back into each starting stack, so a stack of
                // 10.0 with a 0.5 ante becomes 10.5.
                if (result.Ante > 0)  
                    result.Players.ForEach(x => x.InitialStacksize += result.Ante);
            }

            // Dictionary.Add throws if a second StartHand arrives with the same game number.
            dictionary.Add(result.GameNumber, result.TableHwnd);

            return result;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DynamicMessageTypes GetMessageType(string stroke)
        {
            // Any header other than the three known keywords throws ArgumentException, so the
            // caller has to handle unknown message types.
            switch (stroke)
            {
                case "Action":
                    return DynamicMessageTypes.Action;
                case "StartHand":
                    return DynamicMessageTypes.StartHand;
                case "Deal":
                    return DynamicMessageTypes.Deal;
                default:
                    throw new ArgumentException(stroke);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static PlayerMessageData ParsePlayerRecord(string player, SideSoftware sideSoftware)
        {
            // The fields are the seat index, the nickname or "EmptySeat", the stack, the position
            // index and a status string. A record with only the first two fields is taken as a
            // sitting-out player.
            List<string> playerdata = player.Split(GS).ToList();

            var res = new PlayerMessageData();

            // Seat indexes on the wire start at zero, so "0" becomes seat 1.
            res.SeatNmb = playerdata[0].ToInt() + 1;

            if (playerdata[1] == "EmptySeat") return null;

            res.Nickname = playerdata[1].Trim();

            if (playerdata.Count == 2)
            {
                res.IsSittingOut = true;
                return res;
            }

            // A record with three or four fields is incomplete and gets null. The same happens for
            // an empty seat, and on Caption sources for a position of "-1".
            if (playerdata.Count < 5) return null;

            res.InitialStacksize = sideSoftware.IsCaption() ? playerdata[2].ToInt()/100.0 : Convert.ToDouble(playerdata[2], CultureInfo.InvariantCulture);
            // A stack of -1 is stored as 1.
            if (res.InitialStacksize.IsAlmostEqual(-1))
            {
                res.InitialStacksize = 1;
            }
            if (sideSoftware.IsCaption())
            {
                if (playerdata[3] == "-1")
                {
                    return null;
                }
            }
            res.Position = ToPosition(playerdata[3]);

            // The player counts as active only when the status field contains the character '1'.
            res.IsSittingOut = !playerdata[4].Contains("1");

            if (!res.IsSittingOut && string.IsNullOrWhiteSpace(res.Nickname))
                throw new InvalidDataException($"Can't read nickname from dynamic message stroke = '{player}'");

            return res;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ActionTypes GetActionType(string v)
        {
            // The codes are powers of two: 1 and "\0" mean Fold, 2 Call, 4 Raise, 8 Check and 16
            // Bet. Any other code throws.
            switch (v)
            {
                case "1":
                    return ActionTypes.Fold;
                case "\0":
                    return ActionTypes.Fold;
                case "2":
                    return ActionTypes.Call;
                case "4":
                    return ActionTypes.Raise;
                case "8":
                    return ActionTypes.Check;
                case "16":
                    return ActionTypes.Bet;
                default:
                    throw new ArgumentException("in getActionType");
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Positions ToPosition(string v)
        {
            // The position index becomes a single-bit flag, so "3" gives 1 << 3 = 8.
            return (Positions) (1 << v.ToInt());
        }
    }

    public class StartHandMessageData : IDynamicMessageData
    {
        public DynamicMessageTypes Type { get; set; }

        public long GameNumber { get; set; }
        public IntPtr TableHwnd { get; set; }
        public string OriginalMessage { get; set; }
        public double SBAmount;
        public double BBAmount;
        public double Ante;
        public int TableSize;
        public string Heroname;
        public List<PlayerMessageData> Players = new List<PlayerMessageData>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Prints BBAmount before SBAmount, adds the ante only when it is above zero, and then
            // prints one player per line.
            return $"StartHand, {GameNumber}, {TableHwnd}, {BBAmount}/{SBAmount}{(Ante>0 ? " ante "+Ante : null)}, {TableSize}max, {Heroname}\n{Players.AggregateToStr(x => x.ToString(), "\n")}";
        }
    }

    public class DynamicHandHistoryMessageData : IDynamicMessageData
    {
        public DynamicMessageTypes Type { get; set; }

        public long GameNumber { get; set; }
        public IntPtr TableHwnd { get; set; }
        public string OriginalMessage { get; set; }      
    }

    public class DynamicMessagesIndexManager
    {
        /// <summary>
        /// The counter for each table handle is static, so it lasts for the whole process and is
        /// shared by all callers.
        /// </summary>
        private static readonly Dictionary<IntPtr, int> tableMessageIndexes = new Dictionary<IntPtr, int>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetIndexOnTable(IntPtr tableHwnd)
        {
            // The first call for a handle returns 1, and each later call for that handle returns
            // one more: 2, 3 and so on.
            if (tableMessageIndexes.ContainsKey(tableHwnd))
            {
                tableMessageIndexes[tableHwnd]++;
                return tableMessageIndexes[tableHwnd];
            }

            tableMessageIndexes.Add(tableHwnd, 1);
            return 1;
        }
    }

    public class DynamicMessagesSequence
    {
        public List<IDynamicMessageData> Messages;
        public int IndexOnTable;
        public int IndexOverall;
        public long GameNumber;
        public IntPtr TableHwnd;
        public SideSoftware SideSoftware;
        public Rooms Room;

        /// <summary>
        /// Type and the members below are all taken from the first message, which is the triggering
        /// msg passed to the constructor. Messages must therefore never be empty.
        /// </summary>
        public DynamicMessageTypes Type => Messages.First().Type;

        public bool IsStarupMessage => Type == DynamicMessageTypes.StartHand;
        public IDynamicMessageData FirstMessage => Messages.First();
        public StartHandMessageData StartHandMessage => Messages.First() as StartHandMessageData;

        public string IndexString => $"#{IndexOverall} (#{IndexOnTable})";
        /// <summary>
        /// True when buffered early actions came after the first message.
        /// </summary>
        public bool ContainsEarlyActions => Messages.Count > 1;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DynamicMessagesSequence(IDynamicMessageData msg, List<IDynamicMessageData> earlyActions, SideSoftware sideSoftware, int indexOverall = 0, int indexOnTable = 0)
        {
            Messages = new List<IDynamicMessageData>();
            Messages.Add(msg);
            // The early actions go after the triggering message, so a StartHand stays first,
            // followed by the actions that arrived before it.
            if (earlyActions?.Count>0) Messages.AddRange(earlyActions);

            GameNumber = msg.GameNumber;
            TableHwnd = msg.TableHwnd;
            SideSoftware = sideSoftware;
            Room = sideSoftware.ToRoom();
            IndexOnTable = indexOnTable;
            IndexOverall = indexOverall;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Shows the first message and, when there is more than one message, the total message
            // count.
            return $"{Messages.FirstOrDefault()}{(Messages.Count > 1 ? " + " + Messages.Count : null)}; #{IndexOverall} (#{IndexOnTable})";
        }
    }

    public class EarlyActionsManager
    {
        private static Dictionary<long, List<IDynamicMessageData>> earlyActions;
        /// <summary>
        /// Holds the game numbers whose StartHand has been seen. Messages for these games go
        /// straight through instead of being buffered.
        /// </summary>
        private static HashSet<long> receivedStartHandMessages;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static EarlyActionsManager()
        {
            earlyActions = new Dictionary<long, List<IDynamicMessageData>>();
            receivedStartHandMessages = new HashSet<long>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool OnMessageReceived(IDynamicMessageData data, out List<IDynamicMessageData> earlyActions)
        {
            // A StartHand marks its game as started and hands back any messages buffered for that
            // game, removing them from the buffer. earlyActions is null when nothing was buffered.
            if (data.Type == DynamicMessageTypes.StartHand)
            {
                receivedStartHandMessages.Add(data.GameNumber);

                if (EarlyActionsManager.earlyActions.TryGetValue(data.GameNumber, out earlyActions))
                    EarlyActionsManager.earlyActions.Remove(data.GameNumber);

                return true;
            }

            earlyActions = null;

            // Returning true means the message can be handled now. Returning false means it was
            // held back until its game's StartHand arrives.
            if (receivedStartHandMessages.Contains(data.GameNumber))
                return true;

            // Keeps the message under its game number, to be returned with that game's StartHand.
            EarlyActionsManager.earlyActions.AddOrAddToList(data.GameNumber, data);
            return false;
        }
    }
}
