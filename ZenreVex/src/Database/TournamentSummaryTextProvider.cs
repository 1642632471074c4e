/*
 * Reads the stored summary text of one tournament by room and tournament id.
 */
using System.Linq;
using Npgsql;
using ZenreVex.Database.Interfaces;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// Gives an export the tournament summaries the import stored in tournament_summaries.
    /// </summary>
    public class TournamentSummaryTextProvider : ITournamentSummaryTextProvider
    {
        public string GetTournamentSummaryText(Rooms room, long tournamentId)
        {
            // With LIMIT 1, FirstOrDefault yields that single row's text, or null when
            // tournament_summaries has no matching row.
            return "SELECT summary FROM tournament_summaries WHERE room_id = :room_id AND tournament_id = :tournament_id LIMIT 1"
                .ExecuteQuery(dr => dr.GetString(0), new NpgsqlParameter("room_id", (short)room), new NpgsqlParameter("tournament_id", tournamentId))
                .FirstOrDefault();
        }
    }
}
