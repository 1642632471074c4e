/*
 * Writes a live hand state out as hand history text. The header, seats, blinds and antes come from
 * the initial state, the hero's hole cards come next, and then each street is written with its
 * board cards and actions. The summary data and winners are computed after the streets and feed
 * the uncalled bet, showdown, collected and per-seat summary lines. All amounts use invariant
 * culture, seats are printed one-based, and lines are joined with "\n".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Common;
using ZenreVex.Common;
using ZenreVex.Live.Entities;
using ZenreVex.Poker;

namespace ZenreVex.Live
{
    public class PokerStarsLiveHhConverter : ILiveHhConverter
    {
        public string Convert(HandStateLive state)
        {
            Board b;
            StringBuilder sb;
            InitialHandStateLive initState;
            InitialSeatStateLive SBseat;
            InitialSeatStateLive BBseat;

            SummaryDataLive sd;
            List<HandWinnerData> winners;
            double totalPot;

            b = state.Board.Board;
            sb = new StringBuilder();
            initState = state.InitialState;

            // Invariant culture keeps the decimal separator and the date layout independent of the
            // machine locale.
            sb.Append(String.Format("PokerStars Hand #{0}:  Hold'em No Limit (${1}/${2} USD) - {3}", initState.GameNumber, initState.SBAmount.ToString(CultureInfo.InvariantCulture), initState.BBAmount.ToString(CultureInfo.InvariantCulture), initState.StartDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture)));
            // Seat numbers are stored zero-based, so DealerSeatNmb 0 prints "Seat #1".
            sb.Append(String.Format("\nTable '{0}' {1}-max Seat #{2} is the button", initState.TableName, initState.TableSize, initState.DealerSeatNmb + 1));

            foreach (InitialSeatStateLive seat in initState.Seats)
            {
                sb.Append(String.Format("\nSeat {0}: {1} (${2} in chips)", seat.SeatNmb + 1, seat.Nickname, seat.Stacksize.ToString(CultureInfo.InvariantCulture)));
            }

            // First throws InvalidOperationException when no seat posted that blind.
            SBseat = initState.Seats.First(x => x.PostedSmallBlind);
            BBseat = initState.Seats.First(x => x.PostedBigBlind);

            sb.Append(String.Format("\n{0}: posts small blind ${1}", SBseat.Nickname, initState.SBAmount.ToString(CultureInfo.InvariantCulture)));
            sb.Append(String.Format("\n{0}: posts big blind ${1}", BBseat.Nickname, initState.BBAmount.ToString(CultureInfo.InvariantCulture)));

            // Every listed seat posts the same ante.
            if (initState.Ante > 0)
            {
                foreach (InitialSeatStateLive seat in initState.Seats)
                {
                    sb.Append(String.Format("\n{0}: posts the ante ${1}", seat.Nickname, initState.Ante.ToString(CultureInfo.InvariantCulture)));
                }
            }

            sb.Append("\n*** HOLE CARDS ***");

            if (initState.HasHero)
                sb.Append(String.Format("\nDealt to {0} [{1}]", initState.Heroname, initState.Seats.First(x => x.IsHero).PocketCards?.AbbreviationAhJs.SplitCards(" ") ?? throw new InvalidOperationException("Hero don't have known pocket cards")));

            foreach (StreetActionsLive streetData in state.StreetActions)
            {
                // Preflop gets no street header of its own. The turn prints the flop cards plus
                // the turn card in a second bracket, and the river prints the turn board plus the
                // river card.
                if (streetData.Street != Streets.Preflop)
                {
                    sb.Append(String.Format("\n*** {0} ***", streetData.Street.ToString().ToUpper()));

                    if (streetData.Street == Streets.Flop)
                        sb.Append(String.Format(" [{0}]", b.GetStreetBoardString(Streets.Flop).SplitCards(" ")));
                    else if (streetData.Street == Streets.Turn)
                        sb.Append(String.Format(" [{0}] [{1}]", b.GetStreetBoardString(Streets.Flop).SplitCards(" "), b.TurnCard.Abbreviation));
                    else
                        sb.Append(String.Format(" [{0}] [{1}]", b.GetStreetBoardString(Streets.Turn).SplitCards(" "), b.RiverCard.Abbreviation));
                }

                // The highest bet so far on the street, which a raise is measured from.
                double streetBet = streetData.Street == Streets.Preflop ? initState.BBAmount : 0;
                foreach (ActionDataLive actionData in streetData.Actions)
                {
                    // The verb is the lower-cased action type plus "s", e.g. Raise gives "raises"
                    // and Call gives "calls".
                    sb.Append(String.Format("\n{0}: {1}s", initState.GetNickname(actionData.SeatNmb), actionData.ActionType.ToString().ToLower()));

                    // Amounts that are almost zero, as for checks and folds, are left out. A raise
                    // prints the raised increment, then the total it raises to.
                    if (!actionData.Amount.IsAlmostZero())
                        sb.Append(String.Format(" ${0}", (actionData.ActionType == ActionTypes.Raise ? Math.Round(actionData.Amount - streetBet, 2) : actionData.Amount).ToString(CultureInfo.InvariantCulture)));

                    if (actionData.ActionType == ActionTypes.Raise)
                        sb.Append(String.Format(" to ${0}", actionData.Amount.ToString(CultureInfo.InvariantCulture)));

                    // Only bets and raises set a new level; calls only match the current one.
                    if (actionData.ActionType == ActionTypes.Bet || actionData.ActionType == ActionTypes.Raise)
                        streetBet = actionData.Amount;
                }
            }

            sd = state.CalculateSummaryData();
            winners = state.CalculateWinners();

            if (!sd.UncalledBet.IsAlmostZero())
                sb.Append(String.Format("\nUncalled bet (${0}) returned to {1}", sd.UncalledBet.ToString(CultureInfo.InvariantCulture), initState.GetNickname(sd.UncalledBetSetNmb)));

            // Example: investments of 1, 3 and 9 with 6 uncalled give a total pot of 7. Rake is
            // always printed as $0.
            totalPot = sd.Investments.Sum(x => x) - sd.UncalledBet;

            // A showdown is written when more than one player is left, also when they were all in
            // before the river.
            if (initState.Seats.Count(x => !state.IsFolded(x.SeatNmb)) > 1)
            {
                sb.Append("\n*** SHOW DOWN ***");

                // показ карт игроков
                foreach (InitialSeatStateLive seat in initState.Seats)
                {
                    // The hero's cards were already printed on the "Dealt to" line, and seats with
                    // unknown cards have nothing to show.
                    if (seat.PocketCards == null || seat.IsHero)
                        continue;

                    sb.Append(String.Format("\n{0}: shows [{1}]", seat.Nickname, seat.PocketCards.AbbreviationAhJs.SplitCards(" ")));
                }
            }

            foreach (HandWinnerData winner in winners)
                sb.Append(String.Format("\n{0} collected ${1} from pot", winner.Nickname, winner.Pot.ToString(CultureInfo.InvariantCulture)));

            sb.Append("\n*** SUMMARY ***");

            sb.Append(String.Format("\nTotal pot ${0} | Rake $0", totalPot.ToString(CultureInfo.InvariantCulture)));

            // The board line is left out when the state has no board.
            if (b != null)
                sb.Append(String.Format("\nBoard [{0}]", b.BoardStr.SplitCards(" ")));

            // Each seat gets at most one summary line: folded, showed (and won), or collected if
            // it is a winner, or mucked if it lost with known cards. A non-folded loser with
            // unknown cards, or the hero, gets no line.
            foreach (InitialSeatStateLive iss in initState.Seats)
            {
                if (state.IsFolded(iss.SeatNmb))
                {
                    sb.Append(String.Format("\nSeat {0}: {1} folded", iss.SeatNmb + 1, iss.Nickname));
                    continue;
                }

                HandWinnerData hwd = winners.FirstOrDefault(x => x.SeatNmb == iss.SeatNmb);

                if (hwd != null)
                {
                    if (hwd.Cards != null)
                    {
                        sb.Append(String.Format("\nSeat {0}: {1} showed [{2}]", iss.SeatNmb + 1, iss.Nickname, iss.PocketCards.AbbreviationAhJs.SplitCards(" ")));
                        // A winner whose share is almost zero is listed as having shown cards,
                        // without an amount.
                        if (!hwd.Pot.IsAlmostZero())
                            sb.Append(String.Format(" and won (${0})", hwd.Pot.ToString(CultureInfo.InvariantCulture)));
                    }
                    else
                        sb.Append(String.Format("\nSeat {0}: {1} collected (${2})", iss.SeatNmb + 1, iss.Nickname, hwd.Pot.ToString(CultureInfo.InvariantCulture)));
                }
                else
                {
                    if (iss.PocketCards != null && !iss.IsHero)
                        sb.Append(String.Format("\nSeat {0}: {1} mucked [{2}]", iss.SeatNmb + 1, iss.Nickname, iss.PocketCards.AbbreviationAhJs.SplitCards(" ")));
                }
            }

            return sb.ToString();
        }
    }

}
