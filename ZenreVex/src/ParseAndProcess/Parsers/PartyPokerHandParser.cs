/*
 * Reads a PartyPoker hand history into a Hand. The text is split into trimmed, non-empty lines. It
 * finds the "Hand History for Game" line and reads the header line and the table name line that
 * follow it. Next it scans ahead to the first seat line for the button and the table size, then
 * reads the consecutive seat lines as players. Each remaining line is then one of three kinds: a
 * "** Dealing" marker that opens a street through PokerStarsHandParser.AddStreet, a "Dealt to"
 * line that marks the hero, or a line that starts with a nickname and holds a post, a show or an
 * action. The per-street chip totals in streetBets are shared between Parse and ReadAction, which
 * turns them into action types and raise totals.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using ZenreVex.Poker;

#endregion

namespace ZenreVex.ParseAndProcess.Parsers;

/// <summary>
/// Reads a PartyPoker hold'em or omaha hand history, finished or still being played, into a Hand.
/// The hand is not processed here. Amounts in brackets are the chips an action puts in, so a
/// raise's total is worked out from what the player had already bet on the street.
/// </summary>
public class PartyPokerHandParser
{
    private static readonly char[] LineBreaks = { '\r', '\n' };

    /// <summary>
    /// Matches e.g. "***** Hand History for Game 123 *****"; group 1 is the game number.
    /// </summary>
    private static readonly Regex GameNumberRegex = new Regex(@"^\*{5} Hand History [Ff]or Game (\d+) \*{5}");
    /// <summary>
    /// Takes the first two numbers around a '/', skipping the signs before them, so "$0.10/$0.25
    /// USD" gives 0.10 and 0.25.
    /// </summary>
    private static readonly Regex CashBlindsRegex = new Regex(@"^[^\d]*([\d,.]+)/[^\d]*([\d,.]+)");
    private static readonly Regex TourneyRegex = new Regex(@"Trny: ?(\d+)");
    /// <summary>
    /// "Blinds-Antes(10/20 -2)" or "Blinds(10/20)" gives 10 and 20; the ante after them is not
    /// captured.
    /// </summary>
    private static readonly Regex TourneyBlindsRegex = new Regex(@"Blinds(?:-Antes)?\(([\d,.]+) ?/([\d,.]+)");
    /// <summary>
    /// Group 1 is the month name, the day and the time, and group 2 is the four-digit year. The
    /// weekday and the time zone word between them are skipped.
    /// </summary>
    private static readonly Regex DateRegex = new Regex(@" - \w+, (\w+ \d+, \d+:\d+:\d+) \w+ (\d{4})");
    private static readonly Regex ButtonRegex = new Regex(@"^Seat (\d+) is the button");
    private static readonly Regex PlayersCountRegex = new Regex(@"^Total number of players ?: ?\d+/(\d+)");
    /// <summary>
    /// "Seat 3: Name ( $12.50 USD )" gives seat 3, the nickname "Name" and the stack text "$12.50
    /// USD"; the optional spaces keep the inner padding out of group 3.
    /// </summary>
    private static readonly Regex SeatRegex = new Regex(@"^Seat (\d+): (.+) \( ?([^)]*?) ?\)\s*$");

    public Hand Parse(string hh)
    {
        List<string> lines = hh.Split(LineBreaks, StringSplitOptions.RemoveEmptyEntries)
            .Select(x => x.Trim())
            .Where(x => x.Length > 0)
            .ToList();

        int index = lines.FindIndex(x => GameNumberRegex.IsMatch(x));
        // Both the header line and the table name line must follow the game line, or the text is
        // rejected.
        if (index < 0 || index + 2 >= lines.Count)
            throw new FormatException("Not a PartyPoker hand history");

        var hand = new Hand { Room = Rooms.PartyPoker };
        hand.GameNumber = long.Parse(GameNumberRegex.Match(lines[index]).Groups[1].Value);
        ReadHeader(lines[index + 1], hand);
        // The money type marker is removed so that only the table's own name is left.
        hand.TableName = lines[index + 2].Replace("(Real Money)", "").Replace("(Play Money)", "").Trim();

        int buttonSeat = 0;
        int? tableSize = null;
        // The lines before the first seat line are scanned only for the button and the table size.
        // buttonSeat stays 0 when no button line is found.
        for (index += 3; index < lines.Count && !SeatRegex.IsMatch(lines[index]); index++)
        {
            Match button = ButtonRegex.Match(lines[index]);
            if (button.Success)
                buttonSeat = int.Parse(button.Groups[1].Value);
            Match playersCount = PlayersCountRegex.Match(lines[index]);
            if (playersCount.Success)
                tableSize = int.Parse(playersCount.Groups[1].Value);
        }

        // Seats must be consecutive; the first line that is not a seat ends the players, and the
        // action loop below starts at that same line.
        for (; index < lines.Count; index++)
        {
            Match seat = SeatRegex.Match(lines[index]);
            if (!seat.Success)
                break;
            int seatNmb = int.Parse(seat.Groups[1].Value);
            hand.Players.Add(new PlayerInHand(hand)
            {
                SeatNmb = seatNmb,
                Nickname = seat.Groups[2].Value.Trim(),
                InitialStacksize = ReadAmount(seat.Groups[3].Value),
                IsDealer = seatNmb == buttonSeat,
            });
        }

        if (hand.Players.Count == 0)
            throw new FormatException($"No seats in hand #{hand.GameNumber}");
        // Without a "Total number of players" line, the size is the larger of the player count and
        // the highest seat, e.g. 9 for players in seats 2, 3, 5 and 9.
        hand.TableSize = tableSize ?? Math.Max(hand.Players.Count, hand.Players.Max(x => x.SeatNmb));
        // TournamentInfo is created by ReadHeader for tournament hands, so their table size is
        // copied into it here.
        if (hand.TournamentInfo != null)
            hand.TournamentInfo.TableSize = hand.TableSize;

        // Longest nicknames first, so a nickname that starts another is not taken for it.
        List<PlayerInHand> byNicknameLength = hand.Players.OrderByDescending(x => x.Nickname.Length).ToList();
        // The chips each player has put in on the current street, including the blinds preflop.
        // ReadAction reads it to type all-ins and to total raises.
        var streetBets = new Dictionary<PlayerInHand, double>();
        StreetData street = null;
        // These record whether a blind was already posted, so that a later blind is flagged as out
        // of queue.
        bool smallBlindPosted = false;
        bool bigBlindPosted = false;

        for (; index < lines.Count; index++)
        {
            string line = lines[index];

            if (line.StartsWith("** Dealing ", StringComparison.Ordinal))
            {
                // A "** Dealing" line that names no flop, turn or river is the down cards and
                // opens preflop.
                Streets streetType = line.StartsWith("** Dealing Flop", StringComparison.Ordinal) ? Streets.Flop
                    : line.StartsWith("** Dealing Turn", StringComparison.Ordinal) ? Streets.Turn
                    : line.StartsWith("** Dealing River", StringComparison.Ordinal) ? Streets.River
                    : Streets.Preflop;
                // The blinds stay in the preflop bets; every later street starts from nothing.
                if (streetType != Streets.Preflop)
                    streetBets.Clear();
                // Preflop has no board, so its cards are not read; the later streets take the
                // cards in brackets on the marker line.
                street = PokerStarsHandParser.AddStreet(hand, streetType, streetType == Streets.Preflop ? null : ReadCards(line));
                continue;
            }

            if (line.StartsWith("Dealt to ", StringComparison.Ordinal))
            {
                // The nickname must be followed by a space, as for every actor, and the cards in
                // brackets are this player's pocket cards.
                PlayerInHand hero = FindActor(line.Substring("Dealt to ".Length), byNicknameLength);
                List<Card> cards = ReadCards(line);
                if (hero != null && cards != null && cards.Count > 0)
                {
                    hero.IsHero = true;
                    hero.PocketCards = new PocketCards(string.Concat(cards.Select(x => x.Abbreviation)));
                }
                continue;
            }

            PlayerInHand actor = FindActor(line, byNicknameLength);
            if (actor == null)
                continue;
            // The text after the nickname starts with the verb, e.g. "posts small blind [$0.10
            // USD]".
            string rest = line.Substring(actor.Nickname.Length).Trim();

            if (rest.StartsWith("posts ", StringComparison.Ordinal))
            {
                double amount = ReadBracketAmount(rest);
                if (rest.StartsWith("posts ante", StringComparison.Ordinal))
                {
                    // The ante is stored for the hand and is kept out of streetBets, so it never
                    // counts toward a call or a raise total.
                    hand.Ante = amount;
                }
                else if (rest.Contains("+ dead") || rest.StartsWith("posts dead", StringComparison.Ordinal))
                {
                    actor.PostedSmallBlindOutOfQueue = true;
                    actor.PostedBigBlindOutOfQueue = true;
                    // A blind posted with dead money counts as one big blind toward the street,
                    // not as the whole posted amount. With a 0.10 big blind, "posts big blind +
                    // dead [$0.15]" records 0.10.
                    streetBets[actor] = hand.BBAmount;
                }
                else if (rest.StartsWith("posts small blind", StringComparison.Ordinal))
                {
                    // A small blind that comes after any blind was already posted is out of queue.
                    if (smallBlindPosted || bigBlindPosted)
                        actor.PostedSmallBlindOutOfQueue = true;
                    else
                        actor.PostedSmallBlindFirst = true;
                    smallBlindPosted = true;
                    streetBets[actor] = amount;
                }
                else if (rest.StartsWith("posts big blind", StringComparison.Ordinal))
                {
                    if (bigBlindPosted)
                        actor.PostedBigBlindOutOfQueue = true;
                    else
                        actor.PostedBigBlindFirst = true;
                    bigBlindPosted = true;
                    streetBets[actor] = amount;
                }

                // Posts of any other kind are skipped and leave streetBets unchanged.
                continue;
            }

            if (rest.StartsWith("shows ", StringComparison.Ordinal) || rest.StartsWith("doesn't show ", StringComparison.Ordinal))
            {
                List<Card> shown = ReadCards(rest);
                // Cards that are already known, such as the hero's dealt cards, are not replaced
                // by shown cards.
                if (shown != null && shown.Count > 0 && actor.PocketCards == null)
                    actor.PocketCards = new PocketCards(string.Concat(shown.Select(x => x.Abbreviation)));
                continue;
            }

            ActionInHand action = ReadAction(rest, actor, streetBets);
            if (action == null)
                continue;
            // An action line that comes before any "** Dealing" marker has no street to join, so
            // the hand is rejected.
            if (street == null)
                throw new FormatException($"Action before the down cards in hand #{hand.GameNumber}: {line}");
            street.Actions.Add(action);
        }

        return hand;
    }

    /// <summary>
    /// "folds", "checks", "calls [$1 USD]", "bets [$2 USD]", "raises [$3 USD]" and "is all-In
    /// [$5 USD]", which is a bet, call or raise by what was bet before. Null for anything else.
    /// </summary>
    private static ActionInHand ReadAction(string rest, PlayerInHand actor, Dictionary<PlayerInHand, double> streetBets)
    {
        var action = new ActionInHand { Nickname = actor.Nickname };
        // currentBet is the most that anyone has put in on this street, and betBefore is this
        // player's own part of it.
        double currentBet = streetBets.Values.DefaultIfEmpty(0).Max();
        double betBefore = streetBets.TryGetValue(actor, out double bet) ? bet : 0;

        // Folds and checks return before any amount is read, so they leave streetBets unchanged.
        if (rest.StartsWith("folds", StringComparison.Ordinal))
        {
            action.Type = ActionTypes.Fold;
            return action;
        }

        if (rest.StartsWith("checks", StringComparison.Ordinal))
        {
            action.Type = ActionTypes.Check;
            return action;
        }

        // The amount is 0 when the line has no brackets.
        double amount = ReadBracketAmount(rest);
        if (rest.StartsWith("calls", StringComparison.Ordinal))
            action.Type = ActionTypes.Call;
        else if (rest.StartsWith("bets", StringComparison.Ordinal))
            action.Type = ActionTypes.Bet;
        else if (rest.StartsWith("raises", StringComparison.Ordinal))
            action.Type = ActionTypes.Raise;
        else if (rest.StartsWith("is all-In", StringComparison.OrdinalIgnoreCase))
            action.Type = currentBet <= 0 ? ActionTypes.Bet : betBefore + amount <= currentBet ? ActionTypes.Call : ActionTypes.Raise;
        else
            return null;

        // A raise's Amount is betBefore plus the bracketed chips: a small blind of 0.10 that
        // "raises [$0.65]" is kept as a raise to 0.75.
        streetBets[actor] = betBefore + amount;
        // A raise is kept as the total raised to, as Hand.Process reads it.
        action.Amount = action.Type == ActionTypes.Raise ? betBefore + amount : amount;
        return action;
    }

    /// <summary>
    /// "$0.10/$0.25 USD NL Texas Hold'em - ..." for cash, "NL Texas Hold'em Trny:123 Level:1
    /// Blinds-Antes(10/20 -2) - ..." for tournaments.
    /// </summary>
    private static void ReadHeader(string line, Hand hand)
    {
        hand.IsOmaha = line.Contains("Omaha");
        hand.IsPotLimit = line.Contains("PL ") || line.Contains("Pot Limit");
        // && binds tighter than ||. So a header counts as limit on "FL " alone, or on " Limit"
        // when it does not contain "No Limit", and never when it is pot limit.
        hand.IsLimit = !hand.IsPotLimit && (line.Contains("FL ") || line.Contains(" Limit") && !line.Contains("No Limit"));

        Match tourney = TourneyRegex.Match(line);
        hand.IsTourney = tourney.Success;
        Match blinds = hand.IsTourney ? TourneyBlindsRegex.Match(line) : CashBlindsRegex.Match(line);
        if (!blinds.Success)
            throw new FormatException($"No blinds in the hand header: {line}");
        hand.SBAmount = ReadAmount(blinds.Groups[1].Value);
        hand.BBAmount = ReadAmount(blinds.Groups[2].Value);

        if (hand.IsTourney)
        {
            // All tournament hands are in chips, recorded as Points, whatever currency the header
            // shows.
            hand.Currency = Currencies.Points;
            hand.TournamentInfo = new HandTournamentInfo { TournamentId = long.Parse(tourney.Groups[1].Value) };
        }
        else
        {
            // The tests run in order, so a header that holds both "EUR" and "$" is taken as euros.
            hand.Currency = line.Contains("EUR") || line.Contains("€") ? Currencies.Euro
                : line.Contains("GBP") || line.Contains("£") ? Currencies.Pound
                : line.Contains("USD") || line.Contains("$") ? Currencies.Dollar
                : Currencies.PlayMoney;
        }

        Match date = DateRegex.Match(line);
        if (!date.Success)
            throw new FormatException($"No date in the hand header: {line}");
        // The year is moved after the time to fit "MMMM d, H:mm:ss yyyy". The invariant culture
        // reads English month names on any system, and the skipped time zone is not applied.
        hand.DatePlayed = DateTime.ParseExact(date.Groups[1].Value + " " + date.Groups[2].Value, "MMMM d, H:mm:ss yyyy", CultureInfo.InvariantCulture);
    }

    private static PlayerInHand FindActor(string line, List<PlayerInHand> byNicknameLength)
    {
        // Matching the nickname plus a space, longest first, means that with players "Bob" and
        // "Bob X", the line "Bob X folds" goes to "Bob X".
        return byNicknameLength.FirstOrDefault(x => line.StartsWith(x.Nickname + " ", StringComparison.Ordinal));
    }

    /// <summary>
    /// The cards in the first [...] of the text, written "7h 8s" or "4c, Qh, 2s"; null when there
    /// are none.
    /// </summary>
    private static List<Card> ReadCards(string text)
    {
        string content = PokerStarsHandParser.ReadBracketContent(text);
        // Commas become spaces, so both ways of writing cards reach ReadCards in the same form.
        return string.IsNullOrWhiteSpace(content) ? null : content.Replace(",", " ").ReadCards();
    }

    private static double ReadBracketAmount(string text)
    {
        string content = PokerStarsHandParser.ReadBracketContent(text);
        return content == null ? 0 : ReadAmount(content);
    }

    /// <summary>
    /// "$1,234.50 USD", "€2", "1,500": the currency signs and names and the thousands commas are
    /// dropped.
    /// </summary>
    private static double ReadAmount(string text)
    {
        // "$1,234.50 USD" keeps "1234.50" and gives 1234.5; a text with no digits gives 0 instead
        // of throwing.
        string number = new string(text.Where(x => char.IsDigit(x) || x == '.').ToArray());
        return number.Length == 0 ? 0 : double.Parse(number, CultureInfo.InvariantCulture);
    }
}
