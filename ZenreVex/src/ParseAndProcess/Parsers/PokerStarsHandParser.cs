/*
 * Turns PokerStars hand-history text into a Hand. Parse splits the text into trimmed, non-empty
 * lines and reads the header and table line into one HandParseResult. It reads the seat block into
 * PlayerParsedData and copies those values onto the Hand and its PlayerInHand list. It then walks
 * the remaining lines in order: each street marker opens a StreetData that later actions are
 * appended to, and blind, straddle, hero and shown-card lines mark the matching player. Summary
 * lines give the rake and any mucked cards, and ante and rake are copied from the shared result
 * once the loop ends.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Poker;

#endregion

namespace ZenreVex.ParseAndProcess.Parsers;

/// <summary>
/// Reads a PokerStars hold'em or omaha hand history (cash or tournament) into a Hand. The hand is
/// not processed here; Hand.FromHandHistory does that.
/// </summary>
public class PokerStarsHandParser
{
    /// <summary>
    /// The trailing space is part of the match, and IsPokerStarsHand compares it ordinally, so case
    /// counts.
    /// </summary>
    public const string RoomPrefix = "PokerStars ";

    /// <summary>
    /// Splitting on both characters with RemoveEmptyEntries accepts \r\n, \n or \r endings without
    /// leaving blank entries between them.
    /// </summary>
    private static readonly char[] LineBreaks = { '\r', '\n' };

    private readonly IPlayerSeatReader playerSeatReader = new PlayerSeatReader();

    /// <summary>
    /// The history starts with a PokerStars header line.
    /// </summary>
    public static bool IsPokerStarsHand(string hh)
    {
        // Null gives false, and leading whitespace before the header is ignored.
        return hh != null && hh.TrimStart().StartsWith(RoomPrefix, StringComparison.Ordinal);
    }

    public Hand Parse(string hh)
    {
        if (!IsPokerStarsHand(hh))
            throw new NotSupportedException("Poker client not supported: the hand history is not a PokerStars one");

        // Lines that held only trailing whitespace are dropped too, so the header is always
        // lines[0] and the table line lines[1].
        List<string> lines = hh.Split(LineBreaks, StringSplitOptions.RemoveEmptyEntries)
            .Select(x => x.TrimEnd())
            .Where(x => x.Length > 0)
            .ToList();
        if (lines.Count < 3)
            throw new FormatException("The hand history is too short");

        var result = new HandParseResult();
        var hand = new Hand { Room = Rooms.PokerStars };

        // The header must be read first, since it sets the game number that every later error
        // message quotes.
        ReadHeader(lines[0], result, hand);
        ReadTableLine(lines[1], result);

        int index = 2;
        var seats = new List<PlayerParsedData>();
        // Only the consecutive seat lines right after the table line are read here; the first
        // other line ends the block, so the summary's own Seat lines are never taken for seats.
        while (index < lines.Count && lines[index].StartsWith("Seat ", StringComparison.Ordinal) && lines[index].Contains(':'))
        {
            PlayerParsedData seat = playerSeatReader.ReadPlayerOnSeat(new StringReader(lines[index], result), true);
            seats.Add(seat);
            index++;
        }

        if (seats.Count == 0)
            throw new FormatException($"No seats in hand #{result.GameNumber}");

        // Needs the seat list for the table-size fallback when the table line has no "-max".
        FillHandHeader(hand, result, seats);
        foreach (PlayerParsedData seat in seats)
        {
            hand.Players.Add(new PlayerInHand(hand)
            {
                SeatNmb = seat.SeatNmb,
                Nickname = seat.Nickname,
                InitialStacksize = seat.Stacksize,
                IsDealer = seat.SeatNmb == result.ButtonSeatNmb,
            });
        }

        // Recognises the seated nicknames at the start of action and summary lines; its
        // PlayersSorted list also resolves the hero's name.
        var strokesReader = new StrokesReader(seats);
        // Stays null until the hole-cards marker, so an action read before it throws below.
        StreetData street = null;
        bool inSummary = false;
        // These two flags record the order of blind posts over the whole hand, to tell posts in
        // turn from posts out of turn.
        bool bigBlindPosted = false;
        bool smallBlindPosted = false;

        for (; index < lines.Count; index++)
        {
            string line = lines[index];

            if (line.StartsWith("*** ", StringComparison.Ordinal))
            {
                // Any marker ends the summary; unlisted markers only continue, leaving the current
                // street unchanged.
                inSummary = false;
                if (line.StartsWith("*** HOLE CARDS ***", StringComparison.Ordinal))
                    street = AddStreet(hand, Streets.Preflop, null);
                else if (line.StartsWith("*** FLOP ***", StringComparison.Ordinal))
                    street = AddStreet(hand, Streets.Flop, ReadLastBracketCards(line));
                else if (line.StartsWith("*** TURN ***", StringComparison.Ordinal))
                    street = AddStreet(hand, Streets.Turn, ReadLastBracketCards(line));
                else if (line.StartsWith("*** RIVER ***", StringComparison.Ordinal))
                    street = AddStreet(hand, Streets.River, ReadLastBracketCards(line));
                else if (line.StartsWith("*** SUMMARY ***", StringComparison.Ordinal))
                    inSummary = true;
                else if (line.StartsWith("*** FIRST", StringComparison.Ordinal) || line.StartsWith("*** SECOND", StringComparison.Ordinal))
                    throw new NotSupportedException($"Boards run twice are not supported, hand #{result.GameNumber}");
                continue;
            }

            if (inSummary)
            {
                ReadSummaryLine(line, result, hand, strokesReader);
                continue;
            }

            if (line.StartsWith("Dealt to ", StringComparison.Ordinal))
            {
                // Only the hero's line carries cards; other "Dealt to" lines name no one's cards.
                string cards = ReadBracketContent(line);
                // A Dealt to line without brackets names no cards and is skipped.
                if (string.IsNullOrEmpty(cards))
                    continue;
                var reader = new StringReader(line, result).Skip("Dealt to ".Length);
                PlayerParsedData hero = reader.ReadHeroPlayer(strokesReader.PlayersSorted);
                // First throws if the nickname read matches no seated player.
                PlayerInHand player = hand.Players.First(x => x.Nickname == hero.Nickname);
                player.IsHero = true;
                player.PocketCards = new PocketCards(cards);
                continue;
            }

            if (line.StartsWith("Uncalled bet", StringComparison.Ordinal))
                continue; // Hand.Process returns uncalled bets itself.

            var lineReader = new StringReader(line, result);
            PlayerParsedData actor = lineReader.ReadPlayer(strokesReader);
            // Lines that begin with no seated player's name are ignored.
            if (actor == null)
                continue;
            PlayerInHand actorInHand = hand.Players.First(x => x.Nickname == actor.Nickname);

            // Next only tests the text ahead without consuming it, so each match is followed by an
            // explicit Skip.
            if (!lineReader.Next(": "))
                continue; // "collected ... from pot", chat, joins and leaves: winnings are worked out by Hand.Process.
            lineReader.Skip(2);

            if (lineReader.Next("posts "))
            {
                lineReader.Skip("posts ".Length);
                if (lineReader.Next("the ante"))
                {
                    // The ante amount is not kept here; result.Ante is copied to the hand after
                    // the loop.
                    lineReader.ReadAnte();
                }
                else if (lineReader.Next("small & big blinds"))
                {
                    // Posting both blinds at once sets both out-of-turn flags but leaves the
                    // in-turn order flags untouched.
                    actorInHand.PostedSmallBlindOutOfQueue = true;
                    actorInHand.PostedBigBlindOutOfQueue = true;
                }
                else if (lineReader.Next("small blind"))
                {
                    // For example, a small blind posted after the big blind, or after another
                    // small blind, is out of turn; only the first one seen before any big blind
                    // counts as in turn.
                    if (smallBlindPosted || bigBlindPosted)
                        actorInHand.PostedSmallBlindOutOfQueue = true;
                    else
                        actorInHand.PostedSmallBlindFirst = true;
                    smallBlindPosted = true;
                }
                else if (lineReader.Next("big blind"))
                {
                    // Only the first big blind is in turn; every later one is marked out of turn.
                    if (bigBlindPosted)
                        actorInHand.PostedBigBlindOutOfQueue = true;
                    else
                        actorInHand.PostedBigBlindFirst = true;
                    bigBlindPosted = true;
                }
                else if (lineReader.Next("straddle"))
                {
                    actorInHand.PostedStraddle = true;
                    // With several straddle lines, the last amount read wins.
                    hand.Straddle = lineReader.ReadDouble();
                }

                // Post kinds not listed above are ignored.
                continue;
            }

            if (lineReader.Next("shows "))
            {
                string shown = ReadBracketContent(lineReader.ReadToEnd());
                // Cards are set only when the shows line carries brackets.
                if (!string.IsNullOrEmpty(shown))
                    actorInHand.PocketCards = new PocketCards(shown);
                continue;
            }

            ActionInHand action = ReadAction(lineReader, actor.Nickname);
            // Verbs ReadAction does not know, such as mucks, add no action.
            if (action == null)
                continue;
            if (street == null)
                throw new FormatException($"Action before the hole cards in hand #{result.GameNumber}: {line}");
            street.Actions.Add(action);
        }

        hand.Ante = result.Ante;
        hand.Rake = result.Rake;

        // Players sitting out post and do nothing, so Hand.Process does not count them as dealt in.
        return hand;
    }

    internal static StreetData AddStreet(Hand hand, Streets streetType, List<Card> cards)
    {
        var street = new StreetData { Street = streetType };
        // Null or empty cards, as preflop, leave StreetBoardCards null.
        if (cards != null && cards.Count > 0)
        {
            street.StreetBoardCards = cards;
            // Turn and river lines yield only their last bracket, so cards holds one card, e.g.
            // [7s] from "*** TURN *** [Ah Kd 2c] [7s]".
            if (streetType == Streets.Turn || streetType == Streets.River)
                street.BoardStreetCard = cards[cards.Count - 1];
        }

        hand.StreetDatas.Add(street);
        return street;
    }

    /// <summary>
    /// "fold", "checks", "calls $1", "bets $2", "raises $2 to $3", each may end with " and is
    /// all-in". Null for anything else (mucks, sits out...).
    /// </summary>
    private static ActionInHand ReadAction(StringReader reader, string nickname)
    {
        string word = reader.ReadWord();
        var action = new ActionInHand { Nickname = nickname };
        switch (word)
        {
            case "folds":
                action.Type = ActionTypes.Fold;
                break;
            case "checks":
                action.Type = ActionTypes.Check;
                break;
            case "calls":
                action.Type = ActionTypes.Call;
                // The amount is read right after the verb; a trailing " and is all-in" is not
                // read.
                action.Amount = reader.ReadDouble();
                break;
            case "bets":
                action.Type = ActionTypes.Bet;
                action.Amount = reader.ReadDouble();
                break;
            case "raises":
                action.Type = ActionTypes.Raise;
                // For "raises $2 to $6" the amount after " to " is taken, so Amount is the total
                // raised to (6), not the increment.
                action.Amount = reader.SkipAfter(" to ").ReadDouble();
                break;
            default:
                return null;
        }

        return action;
    }

    /// <summary>
    /// "PokerStars Hand #1:  Hold'em No Limit ($0.5/$1 USD) - 2014/01/30 15:37:59 ET" or
    /// "PokerStars Hand #1: Tournament #2, $10+$1 USD Hold'em No Limit - Level II (15/30) - 2014/01/30 15:37:59 ET".
    /// </summary>
    private static void ReadHeader(string line, HandParseResult result, Hand hand)
    {
        var reader = new StringReader(line, result);
        hand.IsZoom = line.StartsWith("PokerStars Zoom Hand", StringComparison.Ordinal)
                      || line.StartsWith("PokerStars Fast Poker Hand", StringComparison.Ordinal);
        // The game number follows the first '#'.
        reader.SkipAfter('#').ReadGameNumber();

        int colon = line.IndexOf(':');
        int dateSeparator = line.LastIndexOf(" - ", StringComparison.Ordinal);
        // The game text lies between the first colon and the last " - ", e.g. " Hold'em No Limit
        // ($0.5/$1 USD)"; a missing colon or a separator before it throws.
        if (colon < 0 || dateSeparator < colon)
            throw new FormatException($"Not a hand header: {line}");

        string game = line.Substring(colon + 1, dateSeparator - colon - 1);
        hand.IsTourney = game.Contains("Tournament #");
        hand.IsOmaha = game.Contains("Omaha");
        hand.IsPotLimit = game.Contains("Pot Limit");
        // "No Limit" also contains "Limit" and must be excluded: "Hold'em Limit" gives true,
        // "Hold'em No Limit" and "Omaha Pot Limit" give false.
        hand.IsLimit = !hand.IsPotLimit && !game.Contains("No Limit") && game.Contains("Limit");
        hand.IsCap = game.Contains("Cap");

        if (hand.IsTourney)
        {
            reader.SkipTo(line.IndexOf("Tournament #", StringComparison.Ordinal)).ReadTournamentId();
            reader.SkipAfter(',').SkipSpaces();
            // A freeroll has neither buy-in nor fee.
            if (reader.Next("Freeroll"))
            {
                result.TournamentInfo.BuyIn = 0;
                result.TournamentInfo.Rake = 0;
            }
            else
            {
                reader.ReadTournamentCurrency().ReadBuyin();
                // "$10+$1", with a bounty "$10+$5+$1": the last part is the fee.
                int plus = line.IndexOf('+', reader.Index);
                // The second '+' is looked for only when a first one exists; a '+' after the date
                // separator does not count as a bounty.
                int bounty = plus < 0 ? -1 : line.IndexOf('+', plus + 1);
                result.TournamentInfo.HasBounty = bounty >= 0 && bounty < dateSeparator;
                if (result.TournamentInfo.HasBounty)
                {
                    // For "$10+$5+$1" the middle 5 is added to the buy-in of 10 read above, and
                    // the fee is then read after the second '+'.
                    result.TournamentInfo.BuyIn += reader.SkipTo(plus + 1).ReadDouble();
                    plus = bounty;
                }
                // For "$10+$1" the fee 1 follows the only '+'; with no '+' before the date no fee
                // is read.
                if (plus >= 0 && plus < dateSeparator)
                    reader.SkipTo(plus + 1).ReadTournamentRake();
            }
        }

        // The blinds are in the last parentheses before the date: "($0.5/$1 USD)" or "(15/30)".
        int open = line.LastIndexOf('(', dateSeparator);
        if (open < colon)
            throw new FormatException($"No blinds in the hand header: {line}");
        reader.SkipTo(open + 1).ReadCurrency();
        // The reader is moved back to the same opening parenthesis, since reading the currency
        // moved it past the small blind amount.
        reader.SkipTo(open + 1).ReadSBAmount();
        reader.SkipAfter('/').ReadBBAmount();

        // The date and time read start right after " - ".
        reader.SkipTo(dateSeparator + " - ".Length).ReadDatePlayed("yyyy/MM/dd H:mm:ss");
        if (result.DatePlayed == null)
            throw new FormatException($"No date in the hand header: {line}");
    }

    /// <summary>
    /// "Table 'Name' 6-max Seat #6 is the button" (a tournament table is named "858085477 1").
    /// </summary>
    private static void ReadTableLine(string line, HandParseResult result)
    {
        if (!line.StartsWith("Table '", StringComparison.Ordinal))
            throw new FormatException($"Not a table line: {line}");

        var reader = new StringReader(line, result).Skip("Table '".Length);
        int closingQuote = line.LastIndexOf('\'');
        // Taking the last quote keeps a table name containing quotes whole; for "Table 'Name'
        // 6-max Seat #6 is the button" it gives "Name".
        result.TableName = line.Substring(reader.Index, closingQuote - reader.Index);
        reader.SkipTo(closingQuote + 1);

        int max = line.IndexOf("-max", closingQuote, StringComparison.Ordinal);
        // Without "-max" the size is not read and FillHandHeader derives it.
        if (max >= 0)
            reader.ReadTableSize();

        if (line.IndexOf("Seat #", closingQuote, StringComparison.Ordinal) >= 0)
            reader.SkipAfter("Seat #").ReadButtonSeatNumber();
    }

    private static void FillHandHeader(Hand hand, HandParseResult result, List<PlayerParsedData> seats)
    {
        hand.GameNumber = result.GameNumber;
        // ReadHeader has already thrown when no date was read, so Value is present.
        hand.DatePlayed = result.DatePlayed.Value;
        hand.TableName = result.TableName;
        // Parse guarantees at least one seat; seats 1, 2 and 5 with no "-max" give max(3, 5) = 5.
        hand.TableSize = result.TableSize ?? Math.Max(seats.Count, seats.Max(x => x.SeatNmb));
        hand.SBAmount = result.SBAmount;
        hand.BBAmount = result.BBAmount;

        if (hand.IsTourney)
        {
            result.TournamentInfo.TableSize = hand.TableSize;
            hand.TournamentInfo = result.TournamentInfo;
            // A tournament with no currency read counts in points.
            hand.Currency = result.TournamentInfo.Currency ?? Currencies.Points;
        }
        else
        {
            // A cash hand with no currency read counts as play money.
            hand.Currency = result.Currency ?? Currencies.PlayMoney;
        }
    }

    /// <summary>
    /// Summary lines: "Total pot $5 | Rake $0.25" and the seats' shown or mucked cards.
    /// </summary>
    private static void ReadSummaryLine(string line, HandParseResult result, Hand hand, StrokesReader strokesReader)
    {
        if (line.StartsWith("Total pot", StringComparison.Ordinal))
        {
            var reader = new StringReader(line, result);
            // Only the rake is read from the total-pot line; the pot itself is not kept.
            if (line.Contains("Rake"))
                reader.ReadRakeAfter("Rake");
            return;
        }

        if (!line.StartsWith("Seat ", StringComparison.Ordinal))
            return;

        // The reader starts past "Seat N: ", where the nickname begins.
        var seatReader = new StringReader(line, result).SkipAfter(": ");
        PlayerParsedData player = seatReader.ReadPlayer(strokesReader);
        if (player == null)
            return;

        // Max picks whichever of the two markers is found; -1 means neither is.
        int cardsAt = Math.Max(line.IndexOf(" showed [", seatReader.Index, StringComparison.Ordinal),
            line.IndexOf(" mucked [", seatReader.Index, StringComparison.Ordinal));
        if (cardsAt < 0)
            return;

        PlayerInHand playerInHand = hand.Players.First(x => x.Nickname == player.Nickname);
        // Cards already known from a Dealt to or shows line are kept.
        if (playerInHand.PocketCards == null)
            playerInHand.PocketCards = new PocketCards(ReadBracketContent(line.Substring(cardsAt)));
    }

    private static List<Card> ReadLastBracketCards(string line)
    {
        int open = line.LastIndexOf('[');
        string content = open < 0 ? null : ReadBracketContent(line.Substring(open));
        // Null when the line has no brackets or they are empty.
        return string.IsNullOrEmpty(content) ? null : content.ReadCards();
    }

    /// <summary>
    /// The text inside the first [...] of the string; null when there is none.
    /// </summary>
    internal static string ReadBracketContent(string text)
    {
        int open = text.IndexOf('[');
        int close = open < 0 ? -1 : text.IndexOf(']', open);
        // For "shows [Ah Kd] (a pair)" this gives "Ah Kd"; a '[' without a later ']' gives null.
        return close < 0 ? null : text.Substring(open + 1, close - open - 1);
    }
}
