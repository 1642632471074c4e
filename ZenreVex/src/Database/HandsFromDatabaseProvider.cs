using System;
using System.Collections.Generic;
using Npgsql;
using NpgsqlTypes;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// Reads stored hands (table hands) by id and parses their histories.
    /// </summary>
    public static class HandsFromDatabaseProvider
    {
        /// <summary>
        /// Ids read from the database by one query.
        /// </summary>
        private const int IdsPerQuery = 500;

        /// <summary>
        /// The stored hands of the ids, in the order of the ids and each once, read a chunk of ids
        /// at a time as the sequence is enumerated; an id with no stored hand is skipped. Every
        /// hand carries its IdInDatabase and its history text (HHString).
        /// process: positions, results and regulars are worked out (Hand.Process), as views that
        /// show hands need; otherwise the history is only parsed, which is all an export needs.
        /// skipNotParsed: a hand whose history cannot be parsed (a room other than PokerStars, or
        /// a history the parser refuses) is left out; otherwise it is given with what its row
        /// holds: room, game number, date played and the history text.
        /// </summary>
        public static IEnumerable<Hand> ToHandsFromDatabase(this IEnumerable<int> handsIds, bool process, bool skipNotParsed)
        {
            if (handsIds == null)
                throw new ArgumentNullException(nameof(handsIds));

            var given = new HashSet<int>();
            var chunk = new List<int>(IdsPerQuery);

            foreach (int id in handsIds)
            {
                if (!given.Add(id))
                    continue;

                chunk.Add(id);
                if (chunk.Count == IdsPerQuery)
                {
                    foreach (Hand hand in ReadChunk(chunk, process, skipNotParsed))
                        yield return hand;

                    chunk = new List<int>(IdsPerQuery);
                }
            }

            foreach (Hand hand in ReadChunk(chunk, process, skipNotParsed))
                yield return hand;
        }

        /// <summary>
        /// The processed stored hand of the id; null when there is none or it cannot be parsed.
        /// </summary>
        public static Hand GetHand(int handId)
        {
            foreach (Hand hand in new[] { handId }.ToHandsFromDatabase(true, true))
                return hand;
            return null;
        }

        private static IEnumerable<Hand> ReadChunk(List<int> ids, bool process, bool skipNotParsed)
        {
            if (ids.Count == 0)
                yield break;

            var rows = new Dictionary<int, Hand>();
            foreach (Hand row in "SELECT hand_id, room_id, game_number, date_played, hh FROM hands WHERE hand_id = ANY(:ids)".ExecuteQuery(
                         dr => new Hand
                         {
                             IdInDatabase = dr.GetInt32(0),
                             Room = (Rooms)dr.GetInt16(1),
                             GameNumber = dr.GetInt64(2),
                             DatePlayed = dr.IsDBNull(3) ? default(DateTime) : dr.GetDateTime(3),
                             HHString = dr.GetString(4),
                         },
                         new NpgsqlParameter("ids", NpgsqlDbType.Array | NpgsqlDbType.Integer) { Value = ids.ToArray() }))
            {
                rows[row.IdInDatabase] = row;
            }

            foreach (int id in ids)
            {
                if (!rows.TryGetValue(id, out Hand row))
                    continue;

                Hand hand = Parse(row, process);
                if (hand != null)
                    yield return hand;
                else if (!skipNotParsed)
                    yield return row;
            }
        }

        /// <summary>
        /// The hand read from the row's history; null when it cannot be read.
        /// </summary>
        private static Hand Parse(Hand row, bool process)
        {
            if (row.Room != Rooms.PokerStars || !PokerStarsHandParser.IsPokerStarsHand(row.HHString))
                return null;

            try
            {
                Hand hand = process ? Hand.FromHandHistory(row.HHString) : new PokerStarsHandParser().Parse(row.HHString);
                hand.HHString = row.HHString;
                hand.IdInDatabase = row.IdInDatabase;
                return hand;
            }
            catch (Exception ex)
            {
                LogSessions.Database?.LogExceptionUnique("in HandsFromDatabaseProvider.Parse", ex, null, Gurock.SmartInspect.Level.Warning);
                return null;
            }
        }
    }
}
