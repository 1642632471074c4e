using System.Collections.Generic;
using Npgsql;
using NpgsqlTypes;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess.Helpers;

namespace ZenreVex.Import
{
    /// <summary>
    /// The stored tournament summaries not built yet. The count of them is read once and then
    /// kept up to date by the import and the build.
    /// </summary>
    public class UnbuiltTournamentSummariesProvider
    {
        private int? unbuiltCount;
        private readonly object lockObject = new object();

        /// <summary>
        /// Called by the import with the number of summaries it stored.
        /// </summary>
        public void IncrementSummariesCount(int count)
        {
            lock (lockObject)
                unbuiltCount = GetUnbuiltCount() + count;
        }

        public bool HasAnyUnbuiltSummaries()
        {
            lock (lockObject)
                return GetUnbuiltCount() > 0;
        }

        public bool HasAnyBuiltSummary()
        {
            return QueryExtensions.ExecuteInt("SELECT 1 WHERE EXISTS (SELECT 1 FROM tournament_summaries WHERE is_built)") == 1;
        }

        /// <summary>
        /// The summaries in the order imported; one that no longer parses is left out.
        /// </summary>
        public IEnumerable<UnbuiltTournamentSummary> GetUnbuiltSummaries()
        {
            var rows = QueryExtensions.ExecuteQuery(
                "SELECT summary_id, summary FROM tournament_summaries WHERE NOT is_built ORDER BY summary_id",
                dr => (Id: dr.GetInt32(0), Text: dr.GetString(1)));

            foreach (var row in rows)
            {
                var data = TournamentSummaryParseHelper.ParseOrCatch(row.Text);
                if (data != null)
                    yield return new UnbuiltTournamentSummary { SummaryId = row.Id, Data = data };
            }
        }

        public void MarkBuilt(UnbuiltTournamentSummary summary)
        {
            QueryExtensions.ExecuteNonQuery("UPDATE tournament_summaries SET is_built = true WHERE summary_id = :id",
                new NpgsqlParameter("id", NpgsqlDbType.Integer) { Value = summary.SummaryId });

            lock (lockObject)
                unbuiltCount = GetUnbuiltCount() - 1;
        }

        /// <summary>
        /// Forgets the count; the next question reads the table again.
        /// </summary>
        public void Clear()
        {
            lock (lockObject)
                unbuiltCount = null;
        }

        private int GetUnbuiltCount()
        {
            return unbuiltCount ?? (unbuiltCount = QueryExtensions.ExecuteInt("SELECT count(*) FROM tournament_summaries WHERE NOT is_built")).Value;
        }
    }
}
