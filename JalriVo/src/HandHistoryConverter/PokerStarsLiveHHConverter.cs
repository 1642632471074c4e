/*
 * Renders one recorded live hand as PokerStars-style hand-history text. The header, table line,
 * seats, blinds, antes and hero cards come from the StartHandLive state. The action list is then
 * walked in order: DealLive opens a street, ActionLive writes a player action, and SummaryLive
 * writes uncalled bets, showdown, collections and the seat summary. The board text and fold names
 * gathered during the walk feed that summary, so it reflects only the deals and folds recorded
 * before it.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;
using JalriVo.Common;
using JalriVo.ExceptionHhConverter;
using JalriVo.LiveActions;
using System.Collections.Generic;

namespace JalriVo.HandHistoryConverter
{
    public class PokerStarsLiveHhConverter : ILiveActionHhConverter
    {
        /// <summary>
        /// Optional prefix joined to the table name with an underscore. When it is null, the table
        /// name stands alone.
        /// </summary>
        private readonly string ia;

        public StringBuilder Convert(LiveHandActions liveHandActions)
        {
            var sb = new StringBuilder();
            // A null start state is rejected below. Because this is a direct cast, a state of
            // another type fails with a cast exception instead.
            var startHand = (StartHandLive)liveHandActions.StartHandLive;
            if (startHand == null) throw new InvalidOperationException("First state should be StartHandLive");

            // Invariant culture makes every amount and date print with a dot separator, whatever
            // the machine locale.
            sb.Append($"PokerStars Hand #{startHand.GameNumber}:  Hold'em No Limit ({startHand.Currency.ToSymbol()}{startHand.SBAmount.ToString(CultureInfo.InvariantCulture)}/{startHand.Currency.ToSymbol()}{startHand.BBAmount.ToString(CultureInfo.InvariantCulture)} USD) - {startHand.Date.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture)}");
            // Seat numbers are zero-based internally and printed one-based, so dealer seat 0
            // appears as Seat #1.
            sb.Append($"\nTable '{(ia != null ? ia + "_" : null)}{startHand.TableName}' {startHand.TableSize}-max Seat #{startHand.GetDealerSeatNmb() + 1} is the button");
            foreach (var sh in startHand.Seats)
            {
                sb.Append($"\nSeat {sh.SeatNmb + 1}: {sh.Nickname} ({startHand.Currency.ToSymbol()}{sh.Stacksize.ToString(CultureInfo.InvariantCulture)} in chips)");
            }

            // First throws if no seat posted the small blind, and the big blind lookup below does
            // the same.
            var smallBlindPlayerInfo = startHand.Seats.First(x=>x.PostedSmallBlind);
            sb.Append($"\n{smallBlindPlayerInfo.Nickname}: posts small blind {startHand.Currency.ToSymbol()}{startHand.SBAmount.ToString(CultureInfo.InvariantCulture)}");

            var bigBlindPlayerInfo = startHand.Seats.First(x => x.PostedBigBlind);
            sb.Append($"\n{bigBlindPlayerInfo.Nickname}: posts big blind {startHand.Currency.ToSymbol()}{startHand.BBAmount.ToString(CultureInfo.InvariantCulture)}");

            // Each seated player gets an ante line with the same amount.
            if (startHand.Ante > 0)
            {
                foreach (var sh in startHand.Seats)
                {
                    sb.Append($"\n{sh.Nickname}: posts the ante {startHand.Currency.ToSymbol()}{startHand.Ante.ToString(CultureInfo.InvariantCulture)}");
                }
            }

            sb.Append("\n*** HOLE CARDS ***");
            if (startHand.HasHero)
            {
                // Hole cards come from the seat flagged IsHero. If that seat has no cards,
                // conversion stops with an exception instead of printing empty brackets.
                sb.Append($"\nDealt to {startHand.Hero.Nickname} [{startHand.Seats.First(x=>x.IsHero).PocketCards?.SplitCards() ?? throw new InvalidOperationException("Hero don't have known pocket cards")}]");
            }

            var street = Street.Preflop;
            // Holds the latest full board for the summary. It stays null when no deal occurred,
            // and then the Board line is skipped.
            string boardIndo = null;

            // Nicknames of players who folded, so the summary can mark those seats as folded.
            var folds = new List<string>();

            foreach (var liveAction in liveHandActions.Actions)
            {
                if (liveAction is DealLive)
                {
                    var deal = (DealLive)liveAction;
                    street = deal.Street;
                    sb.Append($"\n*** {street.ToString().ToUpper()} ***");
                    // The flop prints the whole board. The turn and river print the earlier board,
                    // then the new cards in a second bracket, for example [Ah Kd 2c] [7s].
                    if (street == Street.Flop)
                    {
                        sb.Append($" [{deal.Board.SplitCards()}]");
                    }
                    else if (street == Street.Turn)
                    {
                        sb.Append($" [{deal.FlopBoard.SplitCards()}] [{deal.StreetCards}]");
                    }
                    else
                    {
                        sb.Append($" [{deal.TurnBoard.SplitCards()}] [{deal.StreetCards}]");
                    }
                    boardIndo = deal.Board;
                }
                else if (liveAction is ActionLive)
                {
                    var act = (ActionLive) liveAction;
                    // The action type is lowercased and given an s, so Call becomes calls and
                    // Raise becomes raises.
                    sb.Append($"\n{startHand.GetPlayer(act.SeatNmb).Nickname}: {act.Type.ToString().ToLower()}s");
                    // Amounts below 0.0001 in absolute value are left off, so a zero-amount action
                    // prints as a bare verb.
                    // A raise prints the raised increment, then the total it raises to.
                    if (act.Amount.HasValue && !act.Amount.Value.IsAlmostZero())
                    {
                        if (act.Type == ActionType.Raise)
                        {
                            sb.Append($" {startHand.Currency.ToSymbol()}{act.RaiseAmountDifference.Value.ToString(CultureInfo.InvariantCulture)} to");
                        }
                        sb.Append($" {startHand.Currency.ToSymbol()}{act.Amount.Value.ToString(CultureInfo.InvariantCulture)}");
                    }
                    // Folds are stored by nickname because the summary loop matches seats by
                    // nickname.
                    if (act.Type == ActionType.Fold) folds.Add(startHand.GetNickname(act.SeatNmb));
                }
                else if (liveAction is SummaryLive)
                {
                    var summary = (SummaryLive)liveAction;

                    // A null ReturnedBet does not compare greater than zero, so nulls are already
                    // filtered out here. Tiny positive values are dropped by the tolerance check
                    // inside the loop.
                    var hasSidePot = summary.SummaryPlayerInfos.Where(x => x.ReturnedBet > 0).ToList();
                    foreach (var rb in hasSidePot)
                    {
                        if (!rb.ReturnedBet.HasValue) continue;
                        if (rb.ReturnedBet.Value.IsAlmostZero()) continue;
                        sb.Append($"\nUncalled bet ({startHand.Currency.ToSymbol()}{rb.ReturnedBet.Value.ToString(CultureInfo.InvariantCulture)}) returned to {startHand.GetNickname(rb.SeatNmb)}");
                    }

                    if (summary.HasShowdown)
                    {
                        sb.Append("\n*** SHOW DOWN ***");
                        var shownCardsPlayers = summary.SummaryPlayerInfos.Where(x => x.HasShownCards).ToList();
                        foreach (var sh in shownCardsPlayers)
                        {
                            sb.Append($"\n{startHand.GetNickname(sh.SeatNmb)}: shows [{sh.ShownCards.SplitCards()}]");
                        }
                    }

                    // Each player with a PotWon value gets a collected line, unless the amount is
                    // within tolerance of zero.
                    var wons = summary.SummaryPlayerInfos.Where(x => x.PotWon.HasValue).ToList();
                    foreach (var won in wons)
                    {
                        if(won.PotWon.Value.IsAlmostZero()) continue;
                        sb.Append($"\n{startHand.GetNickname(won.SeatNmb)} collected {startHand.Currency.ToSymbol()}{won.PotWon.Value.ToString(CultureInfo.InvariantCulture)} from pot");
                    }

                    sb.Append("\n*** SUMMARY ***");
                    sb.Append($"\nTotal pot {startHand.Currency.ToSymbol()}{summary.FinalPot.ToString(CultureInfo.InvariantCulture)} | Rake {startHand.Currency.ToSymbol()}0");
                    if (boardIndo != null)
                    {
                        sb.Append($"\nBoard [{boardIndo.SplitCards()}]");
                    }

                    // Each seat line ends with the first outcome that applies: showed cards with
                    // any win, collected without showing, folded, or nothing after the seat
                    // number.
                    foreach (var sh in startHand.Seats)
                    {
                        sb.Append($"\nSeat {sh.SeatNmb + 1}:");
                        var info = summary.FindPlayerInfo(sh.SeatNmb);
                        if (info != null && info.HasShownCards)
                        {
                            sb.Append($" {sh.Nickname} showed [{info.ShownCards.SplitCards()}]");
                            if (info.PotWon.HasValue)
                            {
                                sb.Append($" and won ({startHand.Currency.ToSymbol()}{info.PotWon.Value.ToString(CultureInfo.InvariantCulture)})");
                            }
                            continue;
                        }

                        if (info != null && info.PotWon.HasValue)
                        {
                            sb.Append($" {sh.Nickname} collected ({startHand.Currency.ToSymbol()}{info.PotWon.Value.ToString(CultureInfo.InvariantCulture)})");
                            continue;
                        }

                        // Seats with no summary info and no recorded fold keep a bare seat-number
                        // line.
                        if (!folds.Contains(sh.Nickname)) continue;
                        sb.Append($" {sh.Nickname} folded");
                    }
                }
            }
            return sb;
        }
    }
}
