using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JalriVo;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// A played hand: table data, seated players and the actions of each street. Process works
    /// out the positions and everything the players' results and actions imply.
    /// </summary>
    public class Hand
    {
        /// <summary>
        /// A player with at most this share of the pot left behind after putting chips in counts
        /// as almost all-in.
        /// </summary>
        private const double AlmostAllinPotShare = 0.1;

        /// <summary>
        /// Bet levels per street in limit games: a bet and three raises.
        /// </summary>
        private const int LimitBetLevelsCap = 4;

        /// <summary>
        /// Chips left below this are none; amounts are doubles and subtraction leaves dust.
        /// </summary>
        private const double ChipsEpsilon = 1e-9;

        /// <summary>
        /// Positions by steps counter-clockwise from the big blind.
        /// </summary>
        private static readonly Positions[] PositionsFromBigBlind =
        {
            Positions.BB, Positions.SB, Positions.BTN, Positions.CO, Positions.MP2,
            Positions.MP1, Positions.MP, Positions.UTG2, Positions.UTG1, Positions.UTG
        };

        public long GameNumber;
        public DateTime DatePlayed;
        public string TableName;
        public int TableSize;
        public Rooms Room;
        public Currencies Currency;
        public double SBAmount;
        public double BBAmount;
        public double Ante;
        public double Straddle;

        /// <summary>
        /// Rake taken from the pot.
        /// </summary>
        public double Rake;

        public bool IsTourney;
        public bool IsZoom;
        public bool IsCap;
        public bool IsLimit;
        public bool IsPotLimit;
        public bool IsOmaha;

        /// <summary>
        /// Built from a table while it is played (HUD, replayer), not read from a finished history.
        /// </summary>
        public bool IsDynamic;

        /// <summary>
        /// The table window the hand is played at; zero while unknown.
        /// </summary>
        public IntPtr TableHwnd;

        /// <summary>
        /// Built from the actions the program watched at a table (Live), before the room's own
        /// history of it is read.
        /// </summary>
        public bool IsLive;

        /// <summary>
        /// A live hand whose actions are not yet confirmed by the table.
        /// </summary>
        public bool IsLiveUnverified;

        /// <summary>
        /// A hand read from a table before anybody acted.
        /// </summary>
        public bool IsInInitialState;

        /// <summary>
        /// The first hand read from a table for its game number.
        /// </summary>
        public bool IsStartupDynamicHand;

        /// <summary>
        /// The room hides the players' nicknames at this table.
        /// </summary>
        public bool IsAnonimousTable;

        /// <summary>
        /// The table window's title, for a hand built at a table.
        /// </summary>
        public string TableTitle;

        /// <summary>
        /// The companion program the table sent the hand through.
        /// </summary>
        public Hud.SideSoftware SideSoftware;

        /// <summary>
        /// The messages of the helper program the hand was built from; null for other hands.
        /// </summary>
        public Hud.DynamicMessagesSequence DynamicMessage;

        /// <summary>
        /// Null for cash hands.
        /// </summary>
        public HandTournamentInfo TournamentInfo;

        public int IdInDatabase;

        /// <summary>
        /// The hand history text the hand was read from; null for a hand built otherwise.
        /// </summary>
        public string HHString;

        /// <summary>
        /// The hand history text as a StringBuilder; null when HHString is null.
        /// </summary>
        public StringBuilder HH => HHString == null ? null : new StringBuilder(HHString);

        /// <summary>
        /// The game type the hand's statistics are kept under; Process passes it to the IRegHelper.
        /// </summary>
        public GameTypeOption GameTypeOption;

        public List<PlayerInHand> Players = new List<PlayerInHand>();
        public List<StreetData> StreetDatas = new List<StreetData>();

        #region Hand data

        /// <summary>
        /// Players dealt into the hand: those who posted a blind, acted or have known cards.
        /// Players sitting out are seated but not counted.
        /// </summary>
        public int ActivePlayersCount => Players.Count(IsDealtIn);

        public bool HasStraddle => Players.Any(x => x.PostedStraddle);

        public bool SomebodyPostedBbOutOfQueue => Players.Any(x => x.PostedBigBlindOutOfQueue);

        /// <summary>
        /// The cost of one round: both blinds and every dealt player's ante.
        /// </summary>
        public double M => SBAmount + BBAmount + Ante * ActivePlayersCount;

        /// <summary>
        /// The hero of the hand, the player whose cards were dealt face up to the history's owner.
        /// The configured hero name of a room is taken from these hands, so both name one player.
        /// </summary>
        public PlayerInHand HeroPlayerByConfig => Players.FirstOrDefault(x => x.IsHero);

        public bool HasHero => Players.Any(x => x.IsHero);

        /// <summary>
        /// The hero's nickname as the hand shows it; null when the hand has no hero.
        /// </summary>
        public string Heroname
        {
            get => HeroPlayerByConfig?.Nickname;
            // The seated player of this nickname becomes the hero.
            set => Players.ForEach(x => x.IsHero = x.Nickname == value);
        }

        /// <summary>
        /// The game type of the hand's game type option; null without one.
        /// </summary>
        public GameType GameType => GameTypeOption?.GameType;

        /// <summary>
        /// The chips put into the pots, less what was returned uncalled, in big blinds; set by
        /// Process.
        /// </summary>
        public double FinalPotSizeInBB { get; private set; }

        /// <summary>
        /// The chips put into the pots, less what was returned uncalled; set by Process.
        /// </summary>
        public double FinalPotSize { get; private set; }

        /// <summary>
        /// At least two players went to showdown.
        /// </summary>
        public bool HasShowDown => Players.Any(x => x.WentToSd);

        /// <summary>
        /// Null when nobody of this nickname is seated.
        /// </summary>
        public PlayerInHand FindPlayer(string nickname)
        {
            return Players.FirstOrDefault(x => x.Nickname == nickname);
        }

        /// <summary>
        /// Position of the player who raised first preflop; null when nobody raised.
        /// </summary>
        public Positions? PositionOfFirstRaiser
        {
            get
            {
                ActionInHand raise = StreetDatas
                    .Where(x => x.Street == Streets.Preflop)
                    .SelectMany(x => x.Actions)
                    .FirstOrDefault(x => x.Type == ActionTypes.Raise);

                return raise == null ? (Positions?)null : FindPlayerOrThrow(raise.Nickname).Position;
            }
        }

        public PlayerInHand GetPlayer(int seatNmb)
        {
            return Players.FirstOrDefault(x => x.SeatNmb == seatNmb)
                   ?? throw new InvalidOperationException($"Seat #{seatNmb} not found in hand #{GameNumber}");
        }

        /// <summary>
        /// Dealt players who had not folded when the street began; null when the hand did not
        /// reach the street.
        /// </summary>
        public List<PlayerInHand> GetPlayersOnStreet(Streets street)
        {
            if (!StreetDatas.Any(x => x.Street == street))
                return null;

            var foldedBefore = new HashSet<string>(StreetDatas
                .Where(x => x.Street < street)
                .SelectMany(x => x.Actions)
                .Where(x => x.Type == ActionTypes.Fold)
                .Select(x => x.Nickname));

            return Players.Where(x => IsDealtIn(x) && !foldedBefore.Contains(x.Nickname)).ToList();
        }

        /// <summary>
        /// Somebody put money in voluntarily preflop.
        /// </summary>
        public bool SomebodyDidVip => Players.Any(x => x.DidVpip);

        /// <summary>
        /// The last street dealt; boards dealt out after an all-in count.
        /// </summary>
        public Streets LastStreet => StreetDatas.Count == 0 ? Streets.Preflop : StreetDatas.Max(x => x.Street);

        /// <summary>
        /// Every action of the hand, street by street, in order.
        /// </summary>
        public List<ActionInHand> GetAllActions()
        {
            return StreetDatas.SelectMany(x => x.Actions).ToList();
        }

        /// <summary>
        /// Null when the hand did not reach the street.
        /// </summary>
        public StreetData GetStreetData(Streets street)
        {
            return StreetDatas.FirstOrDefault(x => x.Street == street);
        }

        /// <summary>
        /// The board cards dealt on the street itself: three on the flop, one on the turn or river,
        /// none preflop or on a street not reached.
        /// </summary>
        public List<Card> GetCardsOnStreet(Streets street)
        {
            StreetData streetData = GetStreetData(street);
            if (streetData?.StreetBoardCards != null)
                return streetData.StreetBoardCards;
            return streetData?.BoardStreetCard != null ? new List<Card> { streetData.BoardStreetCard } : new List<Card>();
        }

        #endregion

        #region Display conditions

        /// <summary>
        /// Dealt players who have not folded so far.
        /// </summary>
        public int PlayersLeftCount => Players.Count(x => IsDealtIn(x) && !StreetDatas.Any(s => s.Actions.Any(a => a.Nickname == x.Nickname && a.Type == ActionTypes.Fold)));

        /// <summary>
        /// The chips the dealt players brought into the hand.
        /// </summary>
        public double Chipsum => Players.Where(IsDealtIn).Sum(x => x.InitialStacksize);

        /// <summary>
        /// Null when nobody straddled.
        /// </summary>
        public PlayerInHand PlayerOnStraddle => Players.FirstOrDefault(x => x.PostedStraddle);

        /// <summary>
        /// The hero when he is not sitting out; null otherwise.
        /// </summary>
        public PlayerInHand HeroPlayer => Players.FirstOrDefault(x => x.IsHero && !x.IsSittingOut);

        /// <summary>
        /// The hero when he is sitting out; null otherwise.
        /// </summary>
        public PlayerInHand HeroPlayerSitOuted => Players.FirstOrDefault(x => x.IsHero && x.IsSittingOut);

        /// <summary>
        /// The player who acts first preflop; set by Process.
        /// </summary>
        public PlayerInHand FirstPlayerToAct => Players.FirstOrDefault(x => x.IsFirstToActInHand);

        /// <summary>
        /// Null before anybody acted.
        /// </summary>
        public ActionInHand LastAction => StreetDatas.SelectMany(x => x.Actions).LastOrDefault();

        public bool IsLastActionHerosFold()
        {
            var lastAction = LastAction;
            return lastAction != null && lastAction.Type == ActionTypes.Fold && lastAction.Nickname == Heroname;
        }

        /// <summary>
        /// Players not sitting out who have chips left when the hand ends; set by Process.
        /// </summary>
        public int EstimatedActivePlayersCountInNextHand { get; private set; }

        #endregion

        #region Creating

        /// <summary>
        /// A hand with the table and seats of a live hand's start; seat numbers are kept as they
        /// are. The streets are left empty.
        /// </summary>
        public static Hand FromStartHandLive(StartHandLive startHand)
        {
            if (startHand == null)
                throw new ArgumentNullException(nameof(startHand));

            var hand = new Hand
            {
                GameNumber = startHand.GameNumber,
                DatePlayed = startHand.Date,
                TableName = startHand.TableName,
                TableSize = startHand.TableSize,
                Currency = ToCurrencies(startHand.Currency),
                SBAmount = startHand.SBAmount,
                BBAmount = startHand.BBAmount,
                Ante = startHand.Ante,
                Straddle = startHand.Straddle,
                IsTourney = startHand.IsTourney,
            };

            if (startHand.IsTourney)
            {
                hand.TournamentInfo = new HandTournamentInfo
                {
                    TableSize = startHand.TableSize,
                    Currency = hand.Currency,
                };
            }

            foreach (SeatLive seat in startHand.Seats)
            {
                hand.Players.Add(new PlayerInHand(hand)
                {
                    SeatNmb = seat.SeatNmb,
                    Nickname = seat.Nickname,
                    InitialStacksize = seat.Stacksize,
                    IsDealer = seat.IsDealer,
                    PostedSmallBlindFirst = seat.PostedSmallBlind,
                    PostedBigBlindFirst = seat.PostedBigBlind,
                    PostedStraddle = seat.PostedStraddle,
                    IsHero = seat.IsHero,
                    PocketCards = string.IsNullOrEmpty(seat.PocketCards) ? null : new PocketCards(seat.PocketCards),
                });
            }

            return hand;
        }

        /// <summary>
        /// Parses a PokerStars hand history and processes it; a history of another room throws
        /// NotSupportedException.
        /// </summary>
        public static Hand FromHandHistory(string hh)
        {
            return FromHandHistory(new StringBuilder(hh), null, null, null, false, true);
        }

        /// <summary>
        /// Like FromHandHistory(string): a null regHelper or gameTypeOption is found as there, a
        /// heroname makes that seated player the hero. Unless throwOnError, a history that cannot
        /// be read is logged and gives null.
        /// </summary>
        public static Hand FromHandHistory(StringBuilder hh, IRegHelper regHelper, GameTypeOption gameTypeOption, string heroname, bool isDynamic, bool throwOnError)
        {
            string text = hh.ToString();
            try
            {
                Hand hand = new Parsers.PokerStarsHandParser().Parse(text);
                hand.HHString = text;
                hand.IsDynamic = isDynamic;
                if (heroname != null)
                    hand.Players.ForEach(x => x.IsHero = x.Nickname == heroname);
                hand.GameTypeOption = gameTypeOption ?? ConfigGameTypes.I.GameTypes.FirstOrDefault(x => x.GameType?.Hits(hand) == true) ?? new GameTypeOption();
                hand.Process(regHelper ?? global::Common.Workflow.Get<IRegHelper>() ?? new DataView.RegHelper_EveryoneFish());
                return hand;
            }
            catch (Exception ex) when (!throwOnError)
            {
                LogSessions.Main?.LogExceptionUnique("in Hand.FromHandHistory", new HandParsingException(text, ex), null, Gurock.SmartInspect.Level.Warning);
                return null;
            }
        }

        /// <summary>
        /// Reads and processes a PartyPoker history sent from a table while the hand is played;
        /// a history that cannot be read is logged and gives null.
        /// </summary>
        public static Hand FromPartyPokerDynamicHhOrCatch(string hh, IRegHelper regHelper, IntPtr tableHwnd)
        {
            try
            {
                Hand hand = new Parsers.PartyPokerHandParser().Parse(hh);
                hand.HHString = hh;
                hand.IsDynamic = true;
                hand.TableHwnd = tableHwnd;
                hand.GameTypeOption = ConfigGameTypes.I.GameTypes.FirstOrDefault(x => x.GameType?.Hits(hand) == true) ?? new GameTypeOption();
                hand.Process(regHelper ?? global::Common.Workflow.Get<IRegHelper>() ?? new DataView.RegHelper_EveryoneFish());
                return hand;
            }
            catch (Exception ex)
            {
                LogSessions.Hud?.LogExceptionUnique($"in Hand.FromPartyPokerDynamicHhOrCatch, table {tableHwnd}", new HandParsingException(hh, ex), null, Gurock.SmartInspect.Level.Warning);
                return null;
            }
        }

        private static Currencies ToCurrencies(JalriVo.Currency currency)
        {
            switch (currency)
            {
                case JalriVo.Currency.USD:
                    return Currencies.Dollar;
                case JalriVo.Currency.EUR:
                    return Currencies.Euro;
                case JalriVo.Currency.GBP:
                    return Currencies.Pound;
                default:
                    throw new ArgumentOutOfRangeException(nameof(currency), currency, null);
            }
        }

        #endregion

        #region Processing

        /// <summary>
        /// Works out positions, the situation of every action, action rows, the pots and each
        /// player's result (all-in expected value included) and whether the players are regulars.
        /// Can be called again after the hand changed.
        /// </summary>
        public void Process(IRegHelper regHelper)
        {
            if (regHelper == null)
                throw new ArgumentNullException(nameof(regHelper));

            handStrengthAnalyzer = null;
            int n = Players.Count;
            var indexByNickname = new Dictionary<string, int>();
            for (int i = 0; i < n; i++)
            {
                Players[i].Hand = this;
                if (indexByNickname.ContainsKey(Players[i].Nickname))
                    throw new InvalidOperationException($"Nickname {Players[i].Nickname} is seated twice in hand #{GameNumber}");
                indexByNickname.Add(Players[i].Nickname, i);
            }

            bool[] dealtIn = Players.Select(IsDealtIn).ToArray();
            int[] postflopOrder = AssignPositions(dealtIn);
            double m = M;

            // A finished hand tells who sat out only by who was not dealt in; a hand read from a
            // table keeps what the table showed.
            if (!IsDynamic)
            {
                for (int i = 0; i < n; i++)
                    Players[i].IsSittingOut = !dealtIn[i];
            }

            SetInitialStacks(dealtIn, m);

            var stack = new double[n];
            var invested = new double[n];
            var streetBet = new double[n];
            var folded = new bool[n];
            var stamps = new string[n, 4];
            var lastActionStreet = new Streets[n];
            var allinStreet = new Streets?[n];
            var facing = new PreflopActionFacing?[n];
            var vpiped = new bool[n];

            double Put(int i, double amount)
            {
                double paid = Math.Max(0, Math.Min(amount, stack[i]));
                stack[i] -= paid;
                invested[i] += paid;
                return paid;
            }

            for (int i = 0; i < n; i++)
            {
                for (int s = 0; s < 4; s++)
                    stamps[i, s] = string.Empty;

                if (!dealtIn[i])
                    continue;

                var player = Players[i];
                stack[i] = player.InitialStacksize;
                Put(i, Ante);

                // Blinds posted in turn, an out-of-turn big blind and a straddle are live bets; an
                // out-of-turn small blind, or a small blind next to a live bet, is dead money.
                double live = 0;
                double dead = player.PostedSmallBlindOutOfQueue ? SBAmount : 0;
                if (player.PostedBigBlindFirst || player.PostedBigBlindOutOfQueue)
                    live = BBAmount;
                if (player.PostedStraddle)
                    live = Math.Max(live, Straddle);
                if (player.PostedSmallBlindFirst)
                {
                    if (live > 0)
                        dead += SBAmount;
                    else
                        live = SBAmount;
                }

                streetBet[i] = Put(i, live);
                Put(i, dead);

                if (invested[i] > 0 && stack[i] <= ChipsEpsilon)
                    allinStreet[i] = Streets.Preflop;
            }

            int preflopRaises = 0;
            bool preflopCalled = false;

            // Preflop the blinds act last: heads-up the button acts first, otherwise the player
            // after the big blind.
            int dealtCount = dealtIn.Count(x => x);
            int blindsShift = dealtCount == 2 ? 1 : 2;
            int ActingRank(int i, bool preflop) => preflop ? (postflopOrder[i] - blindsShift + dealtCount) % dealtCount : postflopOrder[i];
            bool CanAct(int i) => dealtIn[i] && !folded[i] && stack[i] > ChipsEpsilon;

            foreach (StreetData streetData in StreetDatas)
            {
                Streets street = streetData.Street;
                bool isPreflop = street == Streets.Preflop;
                if (!isPreflop)
                {
                    for (int i = 0; i < n; i++)
                        streetBet[i] = 0;
                }

                streetData.InitialPot = invested.Sum();
                streetData.InitialPotInBB = Ratio(streetData.InitialPot, BBAmount);
                streetData.ActivePlayersCount = Enumerable.Range(0, n).Count(i => dealtIn[i] && !folded[i] && stack[i] > ChipsEpsilon);
                streetData.PlayersInAllinCount = Enumerable.Range(0, n).Count(i => dealtIn[i] && !folded[i] && stack[i] <= ChipsEpsilon);
                streetData.BoardCards = isPreflop ? null : GetBoardCards(street);

                double currentBet = streetBet.DefaultIfEmpty(0).Max();
                // A raise must grow the bet by at least the last raise: preflop the biggest blind
                // (a straddle counts), later a big blind until someone bets.
                double lastRaise = isPreflop ? Math.Max(currentBet, BBAmount) : BBAmount;
                int betLevels = isPreflop ? 1 : 0;
                ActionInHand previousNonFold = null;
                var actedSinceBet = new HashSet<int>();
                var actingOrder = Enumerable.Range(0, n).Where(i => dealtIn[i]).OrderBy(i => ActingRank(i, isPreflop)).ToList();

                foreach (ActionInHand action in streetData.Actions)
                {
                    if (!indexByNickname.TryGetValue(action.Nickname ?? string.Empty, out int p))
                        throw new InvalidOperationException($"Action of {action.Nickname}, who is not seated in hand #{GameNumber}");

                    action.Street = street;

                    double toCall = Math.Min(Math.Max(currentBet - streetBet[p], 0), stack[p]);
                    double pot = invested.Sum();
                    var opponents = Enumerable.Range(0, n).Where(o => o != p && dealtIn[o] && !folded[o]).ToList();
                    var vpipedOpponents = opponents.Where(o => vpiped[o]).ToList();
                    double maxOpponentCover = opponents.Count == 0 ? 0 : opponents.Max(o => stack[o] + streetBet[o]);
                    bool canBeAnswered = opponents.Any(o => stack[o] > ChipsEpsilon);
                    double EffStacksizeAgainst(List<int> villains) => villains.Count == 0 ? 0 : Math.Max(0, Math.Min(stack[p], villains.Max(o => stack[o] + streetBet[o]) - streetBet[p]));
                    bool LeavesAlmostAllin(double put) => stack[p] - put <= AlmostAllinPotShare * (pot + put);
                    double effStacksize = EffStacksizeAgainst(opponents);
                    double effStacksizeAmongVpiped = EffStacksizeAgainst(vpipedOpponents);
                    double previousAmount = previousNonFold?.Amount ?? 0;
                    double amountEff = action.Type == ActionTypes.Bet || action.Type == ActionTypes.Raise
                        ? Math.Min(action.Amount, maxOpponentCover)
                        : action.Amount;
                    bool facingBet = currentBet > 0;

                    action.PreviousNonFoldAction = previousNonFold;
                    action.AmountToCall = toCall;
                    action.InvestedBeforeAction = invested[p];
                    action.VillainsLeftInHand = opponents.Select(o => Players[o].Nickname).ToList();
                    action.VpipedVillainsLeftInHand = vpipedOpponents.Select(o => Players[o].Nickname).ToList();
                    action.StacksizeInBB = Ratio(stack[p], BBAmount);
                    action.StacksizeInM = Ratio(stack[p], m);
                    action.StacksizeToInitialPot = Ratio(stack[p], streetData.InitialPot);
                    action.EffStacksize = effStacksize;
                    action.EffPotBeforeAction = pot;
                    action.PotBeforeActionInBB = Ratio(pot, BBAmount);
                    action.EffStacksizeInBB = Ratio(effStacksize, BBAmount);
                    action.EffStacksizeInM = Ratio(effStacksize, m);
                    action.EffStacksizeToPrevAction = Ratio(effStacksize, previousAmount);
                    action.EffStacksizeToPot = Ratio(effStacksize, pot);
                    action.EffStacksizeToInitialPot = Ratio(effStacksize, streetData.InitialPot);
                    action.EffStacksizeAmongVpipedInBB = Ratio(effStacksizeAmongVpiped, BBAmount);
                    action.EffStacksizeAmongVpipedInM = Ratio(effStacksizeAmongVpiped, m);
                    action.AmountToPot = Ratio(amountEff, pot);
                    action.AmountToInitialPot = Ratio(amountEff, streetData.InitialPot);
                    // A raise states the total, so the chips already bet on the street come off.
                    action.BetSizeToEffStack = Ratio(action.Type == ActionTypes.Raise ? amountEff - streetBet[p] : amountEff, effStacksize);
                    action.AmountEff = amountEff;
                    action.AmountEffInBB = Ratio(amountEff, BBAmount);
                    action.AmountEffInM = Ratio(amountEff, m);
                    action.AmountToPrevAction = Ratio(action.Amount, previousAmount);
                    action.IsRaisePossible = facingBet && stack[p] - toCall > ChipsEpsilon && canBeAnswered
                                             && !(IsLimit && betLevels >= LimitBetLevelsCap);
                    action.PossibleBetAmountRange = !facingBet && stack[p] > ChipsEpsilon
                        ? GetPossibleBetRange(street, stack[p], pot)
                        : new Range();
                    action.PossibleRaiseAmountRange = action.IsRaisePossible
                        ? GetPossibleRaiseRange(street, currentBet, lastRaise, streetBet[p], stack[p], pot)
                        : new Range();
                    action.IsRaiseNotAllinPossible = action.IsRaisePossible && !LeavesAlmostAllin(action.PossibleRaiseAmountRange.Left - streetBet[p]);
                    action.IsCallAllinPossible = toCall > ChipsEpsilon && LeavesAlmostAllin(toCall);
                    action.IsCallNotAllinPossible = toCall > ChipsEpsilon && !LeavesAlmostAllin(toCall);

                    if (isPreflop && facing[p] == null)
                        facing[p] = ToPreflopActionFacing(preflopRaises, preflopCalled);

                    char stamp;
                    switch (action.Type)
                    {
                        case ActionTypes.Fold:
                            folded[p] = true;
                            stamp = 'F';
                            break;
                        case ActionTypes.Check:
                            stamp = 'X';
                            break;
                        case ActionTypes.Call:
                        case ActionTypes.CallBBV1:
                            streetBet[p] += Put(p, action.Amount);
                            stamp = 'C';
                            if (isPreflop)
                                preflopCalled = true;
                            break;
                        case ActionTypes.Bet:
                        case ActionTypes.Raise:
                            // A bet states the chips put in, a raise the total raised to.
                            streetBet[p] += Put(p, action.Type == ActionTypes.Bet ? action.Amount : action.Amount - streetBet[p]);
                            if (streetBet[p] > currentBet)
                            {
                                double increment = streetBet[p] - currentBet;
                                if (increment >= lastRaise)
                                    lastRaise = increment;
                                currentBet = streetBet[p];
                            }

                            betLevels++;
                            // Preflop the blinds are the first bet, so any bet there is a raise.
                            stamp = action.Type == ActionTypes.Bet && !isPreflop ? 'B' : 'R';
                            if (isPreflop)
                                preflopRaises++;
                            break;
                        default:
                            throw new InvalidOperationException($"Action of {action.Nickname} has no type in hand #{GameNumber}");
                    }

                    bool putChips = action.Type != ActionTypes.Fold && action.Type != ActionTypes.Check;
                    vpiped[p] |= isPreflop && putChips;
                    action.IsAlmostAllin = putChips && stack[p] <= AlmostAllinPotShare * invested.Sum();
                    if (action.IsAlmostAllin && allinStreet[p] == null)
                        allinStreet[p] = street;

                    stamps[p, street.GetStreetIndex()] += stamp;
                    lastActionStreet[p] = street;

                    if (action.Type != ActionTypes.Fold)
                        previousNonFold = action;

                    if (action.Type == ActionTypes.Bet || action.Type == ActionTypes.Raise)
                        actedSinceBet.Clear();
                    actedSinceBet.Add(p);
                    action.NextPlayerToAct = null;
                    if (Enumerable.Range(0, n).Count(i => dealtIn[i] && !folded[i]) > 1)
                    {
                        // The next player after this one who still owes the bet or has not acted
                        // since it; with nobody left the street is over and the first player able
                        // to act on the next street is next, unless all but one are all-in.
                        int position = actingOrder.IndexOf(p);
                        for (int k = 1; k <= actingOrder.Count && action.NextPlayerToAct == null; k++)
                        {
                            int i = actingOrder[(position + k) % actingOrder.Count];
                            if (CanAct(i) && (!actedSinceBet.Contains(i) || streetBet[i] < currentBet - ChipsEpsilon))
                                action.NextPlayerToAct = Players[i];
                        }

                        var ableToAct = Enumerable.Range(0, n).Where(CanAct).ToList();
                        if (action.NextPlayerToAct == null && street != Streets.River && ableToAct.Count > 1)
                            action.NextPlayerToAct = Players[ableToAct.OrderBy(i => postflopOrder[i]).First()];
                    }
                }
            }

            SetStacksNow(dealtIn, folded, stack);
            SetResults(dealtIn, folded, stack, invested);
            SetNextHandEstimates(dealtIn);

            List<PlayerInHand> playersOnFlop = GetPlayersOnStreet(Streets.Flop);
            PlayerInHand lastOnFlop = playersOnFlop?
                .OrderBy(x => postflopOrder[indexByNickname[x.Nickname]])
                .LastOrDefault();

            for (int i = 0; i < n; i++)
            {
                var player = Players[i];
                player.IsReg = regHelper.IsReg(player.Nickname, Room, GameTypeOption);
                player.PreflopActionRow = ActionRowsHelper.ToPreflopActionRow(stamps[i, 0]);
                player.FlopActionRow = ActionRowsHelper.ToPostflopActionRow(stamps[i, 1]);
                player.TurnActionRow = ActionRowsHelper.ToPostflopActionRow(stamps[i, 2]);
                player.RiverActionRow = ActionRowsHelper.ToPostflopActionRow(stamps[i, 3]);
                player.PreflopActionFacing = facing[i] ?? ToPreflopActionFacing(preflopRaises, preflopCalled);
                player.LastActionStreet = lastActionStreet[i];
                player.AlmostAllinStreet = allinStreet[i];

                bool onFlop = playersOnFlop != null && playersOnFlop.Contains(player);
                player.IsInPositionFlop = onFlop && player == lastOnFlop;
                player.IsOutOfPositionFlop = onFlop && player != lastOnFlop;
            }
        }

        /// <summary>
        /// Sets the players' starting stacks in big blinds and in M, the effective ones against
        /// the other dealt players and against those acting after them preflop, and who acts
        /// first.
        /// </summary>
        private void SetInitialStacks(bool[] dealtIn, double m)
        {
            int n = Players.Count;
            for (int i = 0; i < n; i++)
            {
                var player = Players[i];
                var others = Enumerable.Range(0, n).Where(o => o != i && dealtIn[o]).Select(o => Players[o]).ToList();
                double eff = GetEffectiveStack(player.InitialStacksize, others.Select(x => x.InitialStacksize));
                double effAmongNext = GetEffectiveStack(player.InitialStacksize, others
                    .Where(x => DataView.StraddleHelper.ActsLastPreflop(HasStraddle, x, player))
                    .Select(x => x.InitialStacksize));

                player.InitialStacksizeInBB = Ratio(player.InitialStacksize, BBAmount).RoundDeviation();
                player.InitialStacksizeInM = Ratio(player.InitialStacksize, m).RoundDeviation();
                player.EffInitialStacksizeInBB = Ratio(eff, BBAmount).RoundDeviation();
                player.EffInitialStacksizeInM = Ratio(eff, m).RoundDeviation();
                player.EffStackAmongNextPlayersInBB = Ratio(effAmongNext, BBAmount).RoundDeviation();
                player.EffStackAmongNextPlayersInM = Ratio(effAmongNext, m).RoundDeviation();
                // Everybody else dealt in acts after him preflop.
                player.IsFirstToActInHand = dealtIn[i] && others.Count > 0
                                            && others.All(x => DataView.StraddleHelper.ActsLastPreflop(HasStraddle, x, player));
            }
        }

        /// <summary>
        /// Sets the stacks as they are after the actions so far: the chips each player has left,
        /// the effective stack against the players still in (null once folded or alone) and
        /// against the hero (null without a hero playing).
        /// </summary>
        private void SetStacksNow(bool[] dealtIn, bool[] folded, double[] stack)
        {
            int n = Players.Count;
            int hero = Players.FindIndex(x => x.IsHero && !x.IsSittingOut);
            double StackLeft(int i) => dealtIn[i] ? stack[i] : Players[i].InitialStacksize;

            for (int i = 0; i < n; i++)
            {
                var player = Players[i];
                var opponents = Enumerable.Range(0, n).Where(o => o != i && dealtIn[o] && !folded[o]).ToList();

                player.StacksizeInBBDynamic = Ratio(StackLeft(i), BBAmount);
                player.EffStacksizeInBBDynamic = dealtIn[i] && !folded[i] && opponents.Count > 0
                    ? Ratio(GetEffectiveStack(stack[i], opponents.Select(o => stack[o])), BBAmount)
                    : (double?)null;
                player.EffStacksizeVsHeroInBBDynamic = hero >= 0 && dealtIn[hero]
                    ? Ratio(Math.Min(StackLeft(i), stack[hero]), BBAmount)
                    : (double?)null;
            }
        }

        /// <summary>
        /// Estimates the next hand from this one's results: each player's stack, who will play
        /// (not sitting out, chips left), the effective stacks among them and their positions once
        /// the big blind has moved on to the next of them clockwise.
        /// </summary>
        private void SetNextHandEstimates(bool[] dealtIn)
        {
            int n = Players.Count;
            var inNextHand = new bool[n];
            for (int i = 0; i < n; i++)
            {
                var player = Players[i];
                player.EstimatedInitialStackInNextHand = dealtIn[i] ? player.InitialStacksize + player.AmountWonInHand : player.InitialStacksize;
                player.EstimatedPositionInNextHand = Positions.None;
                inNextHand[i] = !player.IsSittingOut && player.EstimatedInitialStackInNextHand > ChipsEpsilon;
            }

            for (int i = 0; i < n; i++)
            {
                Players[i].EstimatedEffInitialStackInNextHand = GetEffectiveStack(Players[i].EstimatedInitialStackInNextHand,
                    Enumerable.Range(0, n).Where(o => o != i && inNextHand[o]).Select(o => Players[o].EstimatedInitialStackInNextHand));
            }

            List<int> seated = Enumerable.Range(0, n).Where(i => inNextHand[i]).OrderBy(i => Players[i].SeatNmb).ToList();
            int count = seated.Count;
            EstimatedActivePlayersCountInNextHand = count;

            PlayerInHand bigBlind = Players.FirstOrDefault(x => x.Position == Positions.BB);
            if (count == 0 || bigBlind == null)
                return;

            int nextBigBlind = seated.FindIndex(i => Players[i].SeatNmb > bigBlind.SeatNmb);
            if (nextBigBlind < 0)
                nextBigBlind = 0;

            for (int k = 0; k < count && k < PositionsFromBigBlind.Length; k++)
                Players[seated[(nextBigBlind - k + count) % count]].EstimatedPositionInNextHand = PositionsFromBigBlind[k];
        }

        /// <summary>
        /// The most the player can win or lose against the others: his stack up to the biggest of
        /// theirs; 0 without others.
        /// </summary>
        private static double GetEffectiveStack(double stack, IEnumerable<double> othersStacks)
        {
            var others = othersStacks.ToList();
            return others.Count == 0 ? 0 : Math.Min(stack, others.Max());
        }

        /// <summary>
        /// Splits the pots, takes the rake from the winnings and sets each player's result, the
        /// all-in expected value included.
        /// </summary>
        private void SetResults(bool[] dealtIn, bool[] folded, double[] stack, double[] invested)
        {
            int n = Players.Count;
            var contesting = Enumerable.Range(0, n).Select(i => dealtIn[i] && !folded[i]).ToArray();
            int[] contestingIndices = Enumerable.Range(0, n).Where(i => contesting[i]).ToArray();
            bool showdown = contestingIndices.Length >= 2;

            List<Card> board = GetBoardCards(Streets.River);
            var ranks = new int[n];
            for (int i = 0; i < n; i++)
                ranks[i] = showdown && contesting[i] ? RankCards(Players[i].PocketCards, board) : -1;

            var pots = new SidePots(invested, contesting);
            FinalPotSize = invested.Sum() - pots.Returned.Sum();
            FinalPotSizeInBB = Ratio(FinalPotSize, BBAmount);
            var won = new double[n];
            if (contestingIndices.Length > 0)
                pots.Distribute(ranks, won);

            double totalWon = won.Sum();
            double rakeShare = totalWon > 0 ? Math.Min(Rake, totalWon) / totalWon : 0;

            for (int i = 0; i < n; i++)
            {
                var player = Players[i];
                player.RakePaid = won[i] * rakeShare;
                player.AmountWonInHand = won[i] - player.RakePaid + pots.Returned[i] - invested[i];
                player.IsWinner = won[i] > 0;
                player.WentToSd = showdown && contesting[i];
                player.AllInEvDiff = 0;
            }

            int hero = Players.FindIndex(x => x.IsHero);
            double heroWon = hero < 0 ? 0 : Players[hero].AmountWonInHand;
            var heroOpponents = Enumerable.Range(0, n).Where(i => heroWon != 0 && i != hero && Math.Sign(Players[i].AmountWonInHand) == -Math.Sign(heroWon)).ToList();
            double opponentsResult = heroOpponents.Sum(i => Math.Abs(Players[i].AmountWonInHand));
            foreach (int i in heroOpponents)
                Players[i].AmountWonFromHero = -heroWon * Math.Abs(Players[i].AmountWonInHand) / opponentsResult;

            // The board was dealt out with no more betting possible: at most one remaining player
            // had chips left when the last action was taken, and every remaining hand is known.
            bool isAllinRunout = showdown
                                 && contestingIndices.Count(i => stack[i] > ChipsEpsilon) <= 1
                                 && contestingIndices.All(i => IsRankable(Players[i].PocketCards));
            if (!isAllinRunout)
                return;

            StreetData lastActionStreet = StreetDatas.LastOrDefault(x => x.Actions.Count > 0);
            List<Card> allinBoard = GetBoardCards(lastActionStreet?.Street ?? Streets.Preflop);
            if (allinBoard.Count >= 5)
                return;

            var pocketCards = Enumerable.Range(0, n).Select(i => contesting[i] ? Players[i].PocketCards : null).ToList();
            var deadCards = Enumerable.Range(0, n)
                .Where(i => !contesting[i] && Players[i].PocketCards != null)
                .SelectMany(i => Players[i].PocketCards.ListCards);

            double[] expected = AllInEquityCalculator.GetExpectedWinnings(pots, pocketCards, allinBoard, deadCards, IsOmaha);
            foreach (int i in contestingIndices)
            {
                double expectedNet = expected[i] * (1 - rakeShare) + pots.Returned[i] - invested[i];
                Players[i].AllInEvDiff = expectedNet - Players[i].AmountWonInHand;
            }
        }

        /// <summary>
        /// Sets the players' positions from the big blind (or the button when no big blind was
        /// posted) and returns, per player, the order of acting after the flop (higher acts later,
        /// -1 for players not dealt in).
        /// </summary>
        private int[] AssignPositions(bool[] dealtIn)
        {
            int n = Players.Count;
            var order = new int[n];
            for (int i = 0; i < n; i++)
            {
                order[i] = -1;
                Players[i].Position = Positions.None;
            }

            List<int> seated = Enumerable.Range(0, n).Where(i => dealtIn[i]).OrderBy(i => Players[i].SeatNmb).ToList();
            int count = seated.Count;
            if (count == 0)
                return order;

            int bigBlind = seated.FindIndex(i => Players[i].PostedBigBlindFirst);
            if (bigBlind < 0)
            {
                int dealer = seated.FindIndex(i => Players[i].IsDealer);
                if (dealer < 0)
                {
                    // Without blinds or a button only the seat order is known.
                    for (int k = 0; k < count; k++)
                        order[seated[k]] = k;
                    return order;
                }

                // Heads-up the button posts the small blind and the other player the big blind.
                bigBlind = (dealer + (count == 2 ? 1 : 2)) % count;
            }

            for (int k = 0; k < count; k++)
            {
                int i = seated[(bigBlind - k + count) % count];
                var player = Players[i];

                if (player.PostedStraddle)
                    player.Position = Positions.Straddle;
                else
                    player.Position = k < PositionsFromBigBlind.Length ? PositionsFromBigBlind[k] : Positions.None;

                // After the flop the small blind acts first, then the big blind, then the others
                // clockwise up to the button; heads-up the big blind acts first.
                if (count == 2)
                    order[i] = k == 0 ? 0 : 1;
                else
                    order[i] = k == 1 ? 0 : k == 0 ? 1 : count - k + 1;
            }

            return order;
        }

        private Range GetPossibleBetRange(Streets street, double stack, double pot)
        {
            if (IsLimit)
            {
                double size = Math.Min(GetLimitBetSize(street), stack);
                return new Range(size, size);
            }

            double minBet = Math.Min(BBAmount, stack);
            double maxBet = IsPotLimit ? Math.Min(stack, pot) : stack;
            return new Range(minBet, Math.Max(minBet, maxBet));
        }

        /// <summary>
        /// Totals the player could raise to: from the current bet plus the last raise (at least a
        /// big blind) up to all-in, a pot-sized raise in pot limit, or one fixed bet in limit.
        /// </summary>
        private Range GetPossibleRaiseRange(Streets street, double currentBet, double lastRaise, double playerBet, double stack, double pot)
        {
            double allInTo = playerBet + stack;
            double minTo;
            double maxTo;

            if (IsLimit)
            {
                minTo = currentBet + GetLimitBetSize(street);
                maxTo = minTo;
            }
            else
            {
                minTo = currentBet + Math.Max(lastRaise, BBAmount);
                maxTo = IsPotLimit ? currentBet + pot + (currentBet - playerBet) : allInTo;
            }

            maxTo = Math.Min(maxTo, allInTo);
            minTo = Math.Min(minTo, maxTo);
            return new Range(minTo, maxTo);
        }

        private double GetLimitBetSize(Streets street)
        {
            return street == Streets.Turn || street == Streets.River ? 2 * BBAmount : BBAmount;
        }

        private static PreflopActionFacing ToPreflopActionFacing(int raisesBefore, bool calledBefore)
        {
            switch (raisesBefore)
            {
                case 0:
                    return calledBefore ? PreflopActionFacing.Limpers : PreflopActionFacing.Unopened;
                case 1:
                    return PreflopActionFacing.Raise;
                case 2:
                    return PreflopActionFacing.ThreeBet;
                default:
                    return PreflopActionFacing.FourBetPlus;
            }
        }

        /// <summary>
        /// Every board card dealt in the hand.
        /// </summary>
        public Board Board => new Board(string.Concat(GetBoardCards(Streets.River).Select(x => x.Abbreviation)));

        private HandStrengthAnalyzer handStrengthAnalyzer;

        /// <summary>
        /// The players' hand values and board textures, worked out once after Process.
        /// </summary>
        public HandStrengthAnalyzer HandStrengthAnalyzer => handStrengthAnalyzer ?? (handStrengthAnalyzer = new HandStrengthAnalyzer(this));

        /// <summary>
        /// Board cards dealt up to and including the street.
        /// </summary>
        private List<Card> GetBoardCards(Streets upToStreet)
        {
            var cards = new List<Card>();
            foreach (StreetData streetData in StreetDatas.Where(x => x.Street != Streets.Preflop && x.Street <= upToStreet))
            {
                if (streetData.StreetBoardCards != null)
                    cards.AddRange(streetData.StreetBoardCards);
                else if (streetData.BoardStreetCard != null)
                    cards.Add(streetData.BoardStreetCard);
            }

            return cards;
        }

        private bool IsRankable(PocketCards pocketCards)
        {
            return pocketCards != null && (IsOmaha ? pocketCards.ListCards.Count >= 2 : pocketCards.ListCards.Count == 2);
        }

        /// <summary>
        /// Value of the best hand (see CardsRanker); -1 when the cards are unknown or too few.
        /// </summary>
        private int RankCards(PocketCards pocketCards, List<Card> board)
        {
            if (!IsRankable(pocketCards))
                return -1;

            if (IsOmaha)
                return board.Count >= 3 ? CardsRanker.RankOmaha(pocketCards.ListCards, board) : -1;

            int count = pocketCards.ListCards.Count + board.Count;
            return count >= 5 && count <= 7 ? CardsRanker.RankHoldem(pocketCards.ListCards, board) : -1;
        }

        private bool IsDealtIn(PlayerInHand player)
        {
            return player.PostedSmallBlindFirst
                   || player.PostedBigBlindFirst
                   || player.PostedSmallBlindOutOfQueue
                   || player.PostedBigBlindOutOfQueue
                   || player.PostedStraddle
                   || player.PocketCards != null
                   || StreetDatas.Any(s => s.Actions.Any(a => a.Nickname == player.Nickname))
                   // A hand read from a table is dealt to whoever the table does not show sitting
                   // out, acted or not.
                   || IsDynamic && !player.IsSittingOut;
        }

        private PlayerInHand FindPlayerOrThrow(string nickname)
        {
            return Players.FirstOrDefault(x => x.Nickname == nickname)
                   ?? throw new InvalidOperationException($"Player {nickname} is not seated in hand #{GameNumber}");
        }

        private static double Ratio(double value, double divisor)
        {
            return divisor > 0 ? value / divisor : 0;
        }

        #endregion
    }
}
