/*
 * Turns the text of a PokerStars tournament summary into TournamentSummaryParseData. The text is
 * split into trimmed, non-empty lines. The first line must be the tournament header and gives the
 * tournament number. Each later line is matched by its prefix for the buy-in, the prize pool, the
 * start date, the hero's place, the hero's re-entries and the satellite markers, and any line that
 * starts with a digit and contains ": " is read as a player by ReadPlayerLine. The hero's place is
 * only known once every line has been read, so the hero is matched to a player after the loop.
 * ParseOrCatch wraps Parse and turns any exception into a logged null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess.Helpers
{
    /// <summary>
    /// Reads PokerStars tournament summaries, e.g.
    /// <code>
    /// PokerStars Tournament #858085477, No Limit Hold'em
    /// Buy-In: $193.52/$6.48 USD
    /// 180 players
    /// Total Prize Pool: $34833.60 USD
    /// Tournament started 2014/01/30 15:00:00 ET
    ///   1: GreenFalcon (Germany), $8,000.00 (22.97%)
    ///   2: QuietTiger (Russia), $5000.00 (14.35%)
    /// You finished in 2nd place.
    /// </code>
    /// </summary>
    public static class TournamentSummaryParseHelper
    {
        /// <summary>
        /// Splitting on both characters with empty entries removed means "\r\n" endings leave no
        /// blank lines between the real ones.
        /// </summary>
        private static readonly char[] LineBreaks = { '\r', '\n' };

        /// <summary>
        /// PokerStars names its summary files "TS" followed by the date, e.g.
        /// "TS20140130 T858085477 No Limit Hold'em $193.52 + $6.48.txt".
        /// </summary>
        public static bool IsTournamentSummary(string fileName)
        {
            // Only the name is checked: "TS" then a digit. The length test keeps fileName[2] in
            // range, so "TS" alone is false.
            return fileName != null && fileName.Length > 2 && fileName.StartsWith("TS", StringComparison.Ordinal) && char.IsDigit(fileName[2]);
        }

        /// <summary>
        /// Null when the text is not a PokerStars tournament summary or cannot be read; failures
        /// are logged.
        /// </summary>
        public static TournamentSummaryParseData ParseOrCatch(string summaryText)
        {
            // Parse throws a FormatException when the header has no number, and the reader calls
            // may throw as well; each of these becomes a warning and a null here.
            try
            {
                return Parse(summaryText);
            }
            catch (Exception ex)
            {
                LogSessions.Import?.LogExceptionUnique("in TournamentSummaryParseHelper.ParseOrCatch", ex, null, Gurock.SmartInspect.Level.Warning);
                return null;
            }
        }

        /// <summary>
        /// Null when the text is not a PokerStars tournament summary.
        /// </summary>
        public static TournamentSummaryParseData Parse(string summaryText)
        {
            // Text that is not blank always leaves at least one line after the trim and the
            // filter, so lines[0] below is in range.
            if (string.IsNullOrWhiteSpace(summaryText))
                return null;

            // Trimming removes the indent of the player lines, so their place number is the first
            // character that the digit test below checks.
            List<string> lines = summaryText.Split(LineBreaks, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Trim())
                .Where(x => x.Length > 0)
                .ToList();

            string header = lines[0];
            // The header is accepted with or without the leading "PokerStars ".
            if (!(header.StartsWith("PokerStars Tournament #", StringComparison.Ordinal) || header.StartsWith("Tournament #", StringComparison.Ordinal)))
                return null;

            // The number right after '#' is the tournament id, e.g. 858085477. With no number the
            // throw ends the parse.
            var data = new TournamentSummaryParseData
            {
                Room = Rooms.PokerStars,
                TournamentId = new StringReader(header).SkipAfter('#').ReadLong()
                               ?? throw new FormatException($"No tournament number in {header}"),
            };

            // These are held outside the loop because the hero is resolved only after all player
            // lines are collected.
            Currencies? currency = null;
            int? heroPlace = null;
            int heroReentries = 0;
            // Each player's place from its line, used after the loop to find the player whose
            // place equals "You finished in ...".
            var places = new Dictionary<PlayerTournamentSummaryParseData, int>();

            foreach (string line in lines.Skip(1))
            {
                if (line.StartsWith("Buy-In:", StringComparison.Ordinal))
                {
                    // "$10/$1 USD", with a bounty "$10/$5/$1 USD": the last part is the fee.
                    var reader = new StringReader(line).Skip("Buy-In:".Length).SkipSpaces();
                    // The currency comes from the text right after "Buy-In:" when anything follows
                    // it.
                    currency = reader.HasCurrent ? reader.ReadCurrencyFromStart() : null;
                    // The "Buy-In:" prefix is cut off first, so the first part holds only the
                    // first amount.
                    string[] parts = line.Substring("Buy-In:".Length).Split('/');
                    double[] amounts = parts.Select(x => new StringReader(x).ReadDouble()).ToArray();
                    data.Rake = amounts.Length > 1 ? amounts[amounts.Length - 1] : 0;
                    // "$193.52/$6.48 USD" gives the amounts [193.52, 6.48], so Rake is 6.48 and
                    // BuyIn is 193.52. A single "$10 USD" gives Rake 0 and, through Max(1, 0),
                    // BuyIn 10.
                    data.BuyIn = amounts.Take(Math.Max(1, amounts.Length - 1)).Sum();
                    data.HasBounty = amounts.Length > 2;
                }
                else if (line.StartsWith("Total Prize Pool:", StringComparison.Ordinal))
                {
                    var reader = new StringReader(line).Skip("Total Prize Pool:".Length).SkipSpaces();
                    // The prize pool currency is used only when the buy-in line set none.
                    currency = currency ?? (reader.HasCurrent ? reader.ReadCurrencyFromStart() : null);
                }
                else if (line.StartsWith("Tournament started", StringComparison.Ordinal))
                {
                    // The date is read in the form "2014/01/30 15:00:00"; the time zone word that
                    // follows is not stored.
                    data.StartDate = new StringReader(line).Skip("Tournament started".Length).ReadDateTime("yyyy/MM/dd H:mm:ss");
                }
                else if (line.StartsWith("You finished", StringComparison.Ordinal))
                {
                    // heroPlace stays null when no number is read, and then no player is marked as
                    // hero.
                    heroPlace = new StringReader(line).ReadInt();
                }
                else if (line.StartsWith("You made ", StringComparison.Ordinal) && (line.Contains("re-entr") || line.Contains("rebuy")))
                {
                    // A count of re-entries or rebuys that adds to the hero's entries; it stays 0
                    // when no number is found.
                    heroReentries = new StringReader(line).ReadInt() ?? 0;
                }
                else if (line.Contains("target tournament") || line.StartsWith("Target Tournament #", StringComparison.Ordinal))
                {
                    data.IsSatellite = true;
                }

                // This is a separate test, not another else-if. A line such as "180 players"
                // starts with a digit but has no ": ", so it is not read as a player.
                if (char.IsDigit(line[0]) && line.Contains(": "))
                {
                    PlayerTournamentSummaryParseData player = ReadPlayerLine(line, out int place);
                    if (player != null)
                    {
                        data.PlayerDatas.Add(player);
                        // Only lines that ReadPlayerLine accepted get a place here.
                        places.Add(player, place);
                    }
                }
            }

            // A summary with no currency on its buy-in or prize pool line counts as play money.
            data.Currency = currency ?? Currencies.PlayMoney;

            // "You finished in 2nd place." gives 2, which finds the player of the "2:" line. A
            // place that matches no line leaves hero null.
            PlayerTournamentSummaryParseData hero = heroPlace == null ? null : places.FirstOrDefault(x => x.Value == heroPlace).Key;
            if (hero != null)
            {
                hero.IsHero = true;
                // The re-entries read above are added on top of the hero's EntriesCount.
                hero.EntriesCount += heroReentries;
            }

            return data;
        }

        /// <summary>
        /// "1: GreenFalcon (Germany), $8,000.00 (22.97%)", "15: RedMaple (Canada)," or
        /// "3: BlueHeron (Russia), still playing"; null for other lines starting with a number.
        /// </summary>
        private static PlayerTournamentSummaryParseData ReadPlayerLine(string line, out int place)
        {
            var reader = new StringReader(line);
            // The place is the number at the start of the line, or 0 when none is read. The line
            // must then go on with ": ".
            place = reader.ReadIntFromCurrent() ?? 0;
            if (!reader.Next(": "))
                return null;
            reader.Skip(2);

            string rest = reader.ReadToEnd();
            string nickname;
            string prizePart;
            // In "GreenFalcon (Germany), $8,000.00 (22.97%)", the first ")," ends the country.
            // Searching backward from it for " (" finds the country's start, so the nickname is
            // "GreenFalcon" and the prize part is "$8,000.00 (22.97%)". A " (" earlier in a
            // nickname stays in the nickname.
            int countryEnd = rest.IndexOf("),", StringComparison.Ordinal);
            int countryStart = countryEnd < 0 ? -1 : rest.LastIndexOf(" (", countryEnd, StringComparison.Ordinal);
            // The test is > 0, not >= 0, so a match at the very start, which would give an empty
            // nickname, falls back to the comma split.
            if (countryStart > 0)
            {
                nickname = rest.Substring(0, countryStart);
                prizePart = rest.Substring(countryEnd + 2).Trim();
            }
            else
            {
                // With no country, the last comma splits the line, so "Name, $5.00" gives "Name"
                // and "$5.00" and a comma inside a nickname is kept. No comma, or a comma first,
                // means the line is not a player.
                int comma = rest.LastIndexOf(',');
                if (comma <= 0)
                    return null;
                nickname = rest.Substring(0, comma);
                prizePart = rest.Substring(comma + 1).Trim();
            }

            var player = new PlayerTournamentSummaryParseData { Nickname = nickname.Trim() };
            var prizeReader = new StringReader(prizePart);
            // A prize is read only when the prize part starts with a currency or a digit. "15:
            // RedMaple (Canada)," leaves an empty part, and "still playing" leaves Prize unset.
            if (prizeReader.HasCurrent && (prizeReader.ReadCurrencyFromStart() != null || char.IsDigit(prizeReader.Current)))
                player.Prize = prizeReader.ReadDouble();

            return player;
        }
    }
}
