using System.Collections.Generic;
using ZenreVex.Database;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
    /// <summary>
    /// Tells whether a hand is already in the database or was already taken by the current import,
    /// whose rows are not visible in the table before its COPY is committed. Reset starts a new
    /// import: it reads the keys of the hands in the database.
    /// </summary>
    public class CheckDuplicates
    {
        private readonly HashSet<(short, long)> knownHands = new HashSet<(short, long)>();

        public void Reset()
        {
            var hands = "SELECT room_id, game_number FROM hands".ExecuteQuery(reader => (reader.GetInt16(0), reader.GetInt64(1)));

            lock (knownHands)
            {
                knownHands.Clear();
                knownHands.UnionWith(hands);
            }
        }

        /// <summary>
        /// False the first time a hand not in the database is asked about; the hand then counts as
        /// taken, so a second copy of it in the same import is a duplicate.
        /// </summary>
        public bool DoesHandsExistsInDb(Rooms room, long gameNumber)
        {
            lock (knownHands)
            {
                return !knownHands.Add(((short)room, gameNumber));
            }
        }
    }
}
