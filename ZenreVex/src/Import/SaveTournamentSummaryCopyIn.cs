/*
 * Streams tournament summaries into the tournament_summaries table through the base class's binary
 * COPY, writing each summary's five columns in the COPY's column order and stamping every row with
 * the user id given at construction.
 */
using Common;
using Npgsql;
using NpgsqlTypes;

namespace ZenreVex.Import
{
    public class SaveTournamentSummaryCopyIn : PgCopyIn<TournamentSummarySaveData>
    {
        private readonly int appUserId;

        public SaveTournamentSummaryCopyIn(int appUserId)
            : base("COPY tournament_summaries (tournament_id, room_id, start_date, summary, app_user_id) FROM STDIN (FORMAT BINARY)")
        {
            this.appUserId = appUserId;
        }

        protected override void WriteIntoStream(TournamentSummarySaveData summary, NpgsqlBinaryImporter writer)
        {
            var data = summary.ParseData;

            writer.Write((long)data.TournamentId, NpgsqlDbType.Bigint);
            writer.Write((short)data.Room, NpgsqlDbType.Smallint);
            if (data.StartDate.HasValue)
                writer.Write(data.StartDate.Value, NpgsqlDbType.Timestamp);
            else
                writer.WriteNull();
            // Line endings are stored as \n, and the text goes through Remove with "\0" because
            // PostgreSQL text cannot hold NUL characters.
            writer.Write(summary.SummaryText.Replace("\r\n", "\n").Remove("\0"), NpgsqlDbType.Text);
            writer.Write(appUserId, NpgsqlDbType.Integer);
        }
    }
}
