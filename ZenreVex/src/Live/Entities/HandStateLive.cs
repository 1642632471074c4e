using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Poker;

namespace ZenreVex.Live.Entities
{
    /// <summary>
    /// A live hand as it goes: its start, the board and the actions of each street so far. Seats
    /// are numbered from 0.
    /// </summary>
    public class HandStateLive
    {
        public InitialHandStateLive InitialState;

        public BoardLive Board = new BoardLive();

        /// <summary>
        /// One entry per street reached, preflop first.
        /// </summary>
        public List<StreetActionsLive> StreetActions = new List<StreetActionsLive> { new StreetActionsLive(Streets.Preflop) };

        public Streets CurrentStreet => StreetActions.Last().Street;

        public Streets LastStreet => StreetActions.Last().Street;

        public void AddAction(ActionDataLive action)
        {
            StreetActions.Last().Actions.Add(action);
        }

        /// <summary>
        /// Starts the street after the current one; throws after the river.
        /// </summary>
        public void AddNextStreet()
        {
            Streets next = CurrentStreet.NextStreet()
                           ?? throw new InvalidOperationException("There is no street after the river");
            StreetActions.Add(new StreetActionsLive(next));
        }

        /// <summary>
        /// Keeps the shown cards on the seat's initial state.
        /// </summary>
        public void AddShownCards(int seatNmb, PocketCards pocketCards)
        {
            var seat = InitialState.FindSeat(seatNmb) ?? throw new InvalidOperationException($"Seat #{seatNmb} is empty");
            seat.PocketCards = pocketCards;
        }

        public bool IsFolded(int seatNmb)
        {
            return StreetActions.Any(s => s.Actions.Any(a => a.SeatNmb == seatNmb && a.ActionType == ActionTypes.Fold));
        }

        /// <summary>
        /// Chips put in by every seat: antes, blinds and the bets of all streets. The uncalled bet
        /// is what the seat with the most chips in put in beyond the next highest seat.
        /// </summary>
        public SummaryDataLive CalculateSummaryData()
        {
            int seatsCount = Math.Max(InitialState.TableSize, InitialState.Seats.Select(x => x.SeatNmb + 1).DefaultIfEmpty(0).Max());
            var investments = new double[seatsCount];
            var betAmounts = new double[seatsCount];

            foreach (InitialSeatStateLive seat in InitialState.Seats)
            {
                investments[seat.SeatNmb] += InitialState.Ante;
                betAmounts[seat.SeatNmb] = GetInitialBet(seat);
                if (seat.PostedSmallBlindOutOfQueue)
                    investments[seat.SeatNmb] += InitialState.SBAmount;
            }

            for (int s = 0; s < StreetActions.Count; s++)
            {
                if (s > 0)
                {
                    for (int i = 0; i < seatsCount; i++)
                        investments[i] += betAmounts[i];
                    Array.Clear(betAmounts, 0, seatsCount);
                }

                foreach (ActionDataLive action in StreetActions[s].Actions)
                {
                    switch (action.ActionType)
                    {
                        case ActionTypes.Call:
                        case ActionTypes.CallBBV1:
                        case ActionTypes.Bet:
                            betAmounts[action.SeatNmb] += action.Amount;
                            break;
                        case ActionTypes.Raise:
                            betAmounts[action.SeatNmb] = action.Amount;
                            break;
                    }
                }
            }

            var totals = new double[seatsCount];
            for (int i = 0; i < seatsCount; i++)
                totals[i] = investments[i] + betAmounts[i];

            int top = 0;
            for (int i = 1; i < seatsCount; i++)
            {
                if (totals[i] > totals[top])
                    top = i;
            }

            double second = Enumerable.Range(0, seatsCount).Where(i => i != top).Select(i => totals[i]).DefaultIfEmpty(0).Max();

            return new SummaryDataLive
            {
                Investments = totals,
                BetAmounts = betAmounts,
                UncalledBet = seatsCount == 0 ? 0 : Math.Max(0, totals[top] - second),
                UncalledBetSetNmb = top,
            };
        }

        /// <summary>
        /// The seats that won chips. With one seat left it takes the pot; otherwise the pots are
        /// split by the best hold'em hands among the cards known, and seats whose cards are unknown
        /// share a pot only when no hand contesting it is known.
        /// </summary>
        public List<HandWinnerData> CalculateWinners()
        {
            SummaryDataLive summary = CalculateSummaryData();
            int seatsCount = summary.Investments.Length;
            var contesting = new bool[seatsCount];
            foreach (InitialSeatStateLive seat in InitialState.Seats)
                contesting[seat.SeatNmb] = !IsFolded(seat.SeatNmb);

            int contestingCount = contesting.Count(x => x);
            if (contestingCount == 1)
            {
                int seatNmb = Array.IndexOf(contesting, true);
                return new List<HandWinnerData>
                {
                    new HandWinnerData
                    {
                        SeatNmb = seatNmb,
                        Nickname = InitialState.GetNickname(seatNmb),
                        Pot = summary.FinalPot,
                    }
                };
            }

            List<Card> board = Board.Board?.Cards.ToList() ?? new List<Card>();

            var ranks = new int[seatsCount];
            for (int i = 0; i < seatsCount; i++)
            {
                PocketCards cards = contesting[i] ? InitialState.FindSeat(i)?.PocketCards : null;
                ranks[i] = cards != null && cards.ListCards.Count == 2 && board.Count >= 3
                    ? CardsRanker.RankHoldem(cards.ListCards, board)
                    : -1;
            }

            var won = new double[seatsCount];
            new SidePots(summary.Investments, contesting).Distribute(ranks, won);

            var winners = new List<HandWinnerData>();
            for (int i = 0; i < seatsCount; i++)
            {
                if (won[i] <= 0)
                    continue;

                winners.Add(new HandWinnerData
                {
                    SeatNmb = i,
                    Nickname = InitialState.GetNickname(i),
                    Pot = won[i],
                    Cards = InitialState.FindSeat(i).PocketCards,
                });
            }

            return winners;
        }

        /// <summary>
        /// The seat's live bet before the first action: what the table showed, or else its blind.
        /// </summary>
        private double GetInitialBet(InitialSeatStateLive seat)
        {
            if (seat.InitialBetAmount.HasValue)
                return seat.InitialBetAmount.Value;
            if (seat.PostedBigBlind || seat.PostedBigBlindOutOfQueue)
                return InitialState.BBAmount;
            if (seat.PostedSmallBlind)
                return InitialState.SBAmount;
            return 0;
        }
    }
}
