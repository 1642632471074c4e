using System.Collections.Generic;
using Npgsql;
using ZenreVex.Database;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
    /// <summary>
    /// Tells whether a tournament's summary is already in the database or was already taken by the
    /// current import, whose rows are not visible before its COPY is committed.
    /// </summary>
    public class TournamentSummaryDuplicatesService
    {
        private readonly HashSet<(short, long)> taken = new HashSet<(short, long)>();

        /// <summary>
        /// False the first time a summary not in the database is asked about; it then counts as
        /// taken, so a second copy of it in the same import is reported as imported.
        /// </summary>
        public bool IsImported(long tournamentId, Rooms room)
        {
            var key = ((short)room, tournamentId);

            lock (taken)
            {
                if (taken.Contains(key))
                    return true;
            }

            var inDatabase = "SELECT count(*) FROM tournament_summaries WHERE room_id = :room_id AND tournament_id = :tournament_id"
                .ExecuteInt(new NpgsqlParameter("room_id", (short)room), new NpgsqlParameter("tournament_id", tournamentId)) > 0;

            lock (taken)
            {
                return !taken.Add(key) || inDatabase;
            }
        }
    }
}
