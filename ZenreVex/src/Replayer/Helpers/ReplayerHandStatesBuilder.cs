using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Replayer.Helpers
{
    /// <summary>
    /// Plays a processed hand through from its history and records a state at every step.
    /// </summary>
    public static class ReplayerHandStatesBuilder
    {
        /// <summary>
        /// Chips left below this are none; amounts are doubles and subtraction leaves dust.
        /// </summary>
        private const double ChipsEpsilon = 1e-9;

        /// <summary>
        /// The states in playing order: blinds and antes posted, then one after each action and one
        /// when each later street is dealt (bets swept into the pot, an uncalled bet returned),
        /// and the final one with the pot given to the winners. Known cards are face up for the
        /// hero with showHerosCards, for the others with showOpponentsCards, and for everybody who
        /// went to showdown in the final state.
        /// </summary>
        public static List<ReplayerHandState> Build(Hand hand, bool showHerosCards, bool showOpponentsCards)
        {
            List<PlayerInHand> players = hand.Players;
            int n = players.Count;
            var dealtIn = new HashSet<string>((hand.GetPlayersOnStreet(Streets.Preflop) ?? players).Select(x => x.Nickname));
            List<ActionInHand> allActions = hand.StreetDatas.SelectMany(x => x.Actions).ToList();

            var stack = players.Select(x => x.InitialStacksize).ToArray();
            var bet = new double[n];
            var folded = new bool[n];
            double middle = 0;

            double Put(int i, double amount)
            {
                double paid = Math.Max(0, Math.Min(amount, stack[i]));
                stack[i] -= paid;
                return paid;
            }

            for (int i = 0; i < n; i++)
            {
                PlayerInHand player = players[i];
                if (!dealtIn.Contains(player.Nickname))
                    continue;

                middle += Put(i, hand.Ante);

                // As Hand.Process posts them: blinds in turn, an out-of-turn big blind and a
                // straddle are live bets; an out-of-turn small blind, or one next to a live bet, is
                // dead money.
                double live = 0;
                double dead = player.PostedSmallBlindOutOfQueue ? hand.SBAmount : 0;
                if (player.PostedBigBlindFirst || player.PostedBigBlindOutOfQueue)
                    live = hand.BBAmount;
                if (player.PostedStraddle)
                    live = Math.Max(live, hand.Straddle);
                if (player.PostedSmallBlindFirst)
                {
                    if (live > 0)
                        dead += hand.SBAmount;
                    else
                        live = hand.SBAmount;
                }

                bet[i] = Put(i, live);
                middle += Put(i, dead);
            }

            var states = new List<ReplayerHandState>();
            Streets street = Streets.Preflop;
            List<Card> board = null;
            ActionInHand lastAction = null;

            void AddState(int acting, bool isFinal, double[] won)
            {
                ActionInHand next = lastAction == null ? allActions.FirstOrDefault() : allActions.ElementAtOrDefault(allActions.IndexOf(lastAction) + 1);
                int active = !isFinal && next != null && next.Street == street ? players.FindIndex(x => x.Nickname == next.Nickname) : -1;
                double pot = isFinal ? 0 : middle + bet.Sum();

                var state = new ReplayerHandState
                {
                    StateIndex = states.Count,
                    Street = street,
                    Pot = pot,
                    PotInBB = InBB(hand, pot),
                    InitialPot = isFinal ? 0 : middle,
                    InitialPotInBB = isFinal ? 0 : InBB(hand, middle),
                    BoardCards = board,
                    LastActionInHand = lastAction,
                    IsFinalState = isFinal,
                    Seats = new List<ReplayerSeatState>(),
                };

                if (active >= 0)
                {
                    double toCall = Math.Min(bet.Max() - bet[active], stack[active]);
                    if (toCall > ChipsEpsilon)
                        state.PotOdds = new PotOdds { Nickname = players[active].Nickname, AmountToCall = toCall, Pot = pot };
                }

                for (int i = 0; i < n; i++)
                {
                    PlayerInHand player = players[i];
                    bool isDealtIn = dealtIn.Contains(player.Nickname);
                    double betAmount = isFinal ? won[i] : bet[i];
                    bool showCards = player.IsCardsKnown && !folded[i]
                                     && (isFinal && player.WentToSd || (player.IsHero ? showHerosCards : showOpponentsCards));

                    state.Seats.Add(new ReplayerSeatState
                    {
                        Nickname = player.Nickname,
                        SeatNmb = player.SeatNmb,
                        IsDealer = player.IsDealer,
                        IsHero = player.IsHero,
                        IsDealtIn = isDealtIn,
                        Stacksize = stack[i],
                        StacksizeInBB = InBB(hand, stack[i]),
                        BetAmount = betAmount,
                        BetAmountInBB = InBB(hand, betAmount),
                        WonAmount = isFinal ? won[i] : 0,
                        IsFolded = folded[i],
                        IsActive = i == active,
                        LastAction = i == acting ? lastAction.Type : ActionTypes.Undefined,
                        ShownCards = showCards ? player.ListCards : null,
                        CardsCount = !isDealtIn ? 0 : player.IsCardsKnown ? player.ListCards.Count : hand.IsOmaha ? 4 : 2,
                    });
                }

                states.Add(state);
            }

            // An uncalled part of the biggest bet goes back to its player, the rest joins the pot.
            void EndStreet()
            {
                int biggest = Array.IndexOf(bet, bet.Max());
                double called = Enumerable.Range(0, n).Where(i => i != biggest).Select(i => bet[i]).DefaultIfEmpty(0).Max();
                if (bet[biggest] - called > ChipsEpsilon)
                {
                    stack[biggest] += bet[biggest] - called;
                    bet[biggest] = called;
                }

                middle += bet.Sum();
                Array.Clear(bet, 0, n);
            }

            AddState(-1, false, null);

            foreach (StreetData streetData in hand.StreetDatas)
            {
                if (streetData.Street != Streets.Preflop)
                {
                    EndStreet();
                    street = streetData.Street;
                    board = streetData.BoardCards;
                    AddState(-1, false, null);
                }

                foreach (ActionInHand action in streetData.Actions)
                {
                    int p = players.FindIndex(x => x.Nickname == action.Nickname);
                    switch (action.Type)
                    {
                        case ActionTypes.Fold:
                            folded[p] = true;
                            break;
                        case ActionTypes.Call:
                        case ActionTypes.CallBBV1:
                        case ActionTypes.Bet:
                            bet[p] += Put(p, action.Amount);
                            break;
                        case ActionTypes.Raise:
                            // A raise states the total raised to.
                            bet[p] += Put(p, action.Amount - bet[p]);
                            break;
                    }

                    lastAction = action;
                    AddState(p, false, null);
                }
            }

            EndStreet();

            // Each player ends with the stack the hand's result gives; what is above the stack
            // before the pot was shared is what the player collected.
            var won = new double[n];
            for (int i = 0; i < n; i++)
            {
                if (!dealtIn.Contains(players[i].Nickname))
                    continue;
                double finalStack = players[i].InitialStacksize + players[i].AmountWonInHand;
                won[i] = Math.Max(0, finalStack - stack[i]);
                stack[i] = finalStack;
            }

            AddState(-1, true, won);

            return states;
        }

        private static double InBB(Hand hand, double amount)
        {
            return hand.BBAmount > 0 ? amount / hand.BBAmount : 0;
        }
    }
}
