using Npgsql;

namespace ZenreVex.Database
{
    /// <summary>
    /// Tells whether a tournament's summary has been built into the statistics, as
    /// tournament_summaries records it.
    /// </summary>
    public class ProcessedSummariesProvider
    {
        public bool IsSummaryBuilt(long tournamentId)
        {
            return QueryExtensions.ExecuteInt("SELECT 1 FROM tournament_summaries WHERE tournament_id = :tournament_id AND is_built LIMIT 1",
                new NpgsqlParameter("tournament_id", tournamentId)) == 1;
        }
    }
}
