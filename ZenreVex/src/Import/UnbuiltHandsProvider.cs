/*
 * Serves the hands the statistics build has not taken in yet. It counts them, reads and parses
 * them in pages of PageSize rows, marks them built, and can wipe every built statistic so all
 * hands become unbuilt again. GetUnbuiltHands pages by the last row's (date, id) key instead of by
 * an offset, so hands marked built between pages do not shift later pages. Hands without a date
 * are taken whatever the minimum date, in both the count and the read.
 */
using System;
using System.Collections.Generic;
using Common;
using Gurock.SmartInspect;
using Npgsql;
using NpgsqlTypes;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    /// <summary>
    /// Reads the hands not built yet from the hands table, a page at a time, and parses them.
    /// </summary>
    public class UnbuiltHandsProvider : IUnbuiltHandsProvider
    {
        private const int PageSize = 1000;

        public int GetUnbuiltHandsCount()
        {
            // DateTime.MinValue sets no lower bound, so every unbuilt hand is counted.
            return GetUnbuiltHandsCount(DateTime.MinValue);
        }

        public int GetUnbuiltHandsCount(DateTime minDatePlayed)
        {
            return QueryExtensions.ExecuteInt("SELECT count(*) FROM hands WHERE NOT is_built AND (date_played IS NULL OR date_played >= :minDate)",
                new NpgsqlParameter("minDate", NpgsqlDbType.Timestamp) { Value = minDatePlayed });
        }

        public IEnumerable<Hand> GetUnbuiltHands()
        {
            return GetUnbuiltHands(DateTime.MinValue);
        }

        public IEnumerable<Hand> GetUnbuiltHands(DateTime minDatePlayed)
        {
            // The first key, (MinValue, 0), lies before every dated hand with a positive id.
            var lastHandId = 0;
            DateTime? lastDatePlayed = DateTime.MinValue;
            // Each page takes rows after the last key. With a last row of date D and id 42, the
            // next page holds later dates, or date D with ids above 42. After a dateless row, the
            // NULL parameter becomes 'infinity', so only dateless rows with higher ids follow.
            while (true)
            {
                // In the order the hands were played, those without a date last.
                var page = QueryExtensions.ExecuteQuery(
                    "SELECT hand_id, hh, date_played FROM hands WHERE NOT is_built AND (date_played IS NULL OR date_played >= :minDate) " +
                    "AND (COALESCE(date_played, 'infinity'), hand_id) > (COALESCE(:lastDate, 'infinity'), :lastId) ORDER BY date_played, hand_id LIMIT :pageSize",
                    dr => (Id: dr.GetInt32(0), Hh: dr.GetString(1), Date: dr.IsDBNull(2) ? (DateTime?)null : dr.GetDateTime(2)),
                    new NpgsqlParameter("lastId", NpgsqlDbType.Integer) { Value = lastHandId },
                    new NpgsqlParameter("lastDate", NpgsqlDbType.Timestamp) { Value = (object)lastDatePlayed ?? DBNull.Value },
                    new NpgsqlParameter("minDate", NpgsqlDbType.Timestamp) { Value = minDatePlayed },
                    new NpgsqlParameter("pageSize", NpgsqlDbType.Integer) { Value = PageSize });

                foreach (var row in page)
                {
                    // The key moves on before parsing, so a history that fails to parse is not
                    // read again on the next page.
                    lastHandId = row.Id;
                    lastDatePlayed = row.Date;

                    Hand hand;
                    try
                    {
                        hand = Hand.FromHandHistory(row.Hh);
                    }
                    catch (Exception ex)
                    {
                        // A stored history that does not parse is skipped, not the whole build.
                        LogSessions.Import.LogExceptionUnique("in UnbuiltHandsProvider.GetUnbuiltHands", ex, null, Level.Warning);
                        continue;
                    }

                    hand.IdInDatabase = row.Id;
                    yield return hand;
                }

                // A short page is the last one, and a last page of exactly PageSize rows costs one
                // more query that returns no rows. Rows skipped for parse errors still count here.
                if (page.Count < PageSize)
                    yield break;
            }
        }

        public bool HasUnbuiltHands()
        {
            // The query yields a row holding 1 only when such a hand exists.
            return QueryExtensions.ExecuteInt("SELECT 1 WHERE EXISTS (SELECT 1 FROM hands WHERE NOT is_built)") == 1;
        }

        public bool HasBuiltHands()
        {
            return QueryExtensions.ExecuteInt("SELECT 1 WHERE EXISTS (SELECT 1 FROM hands WHERE is_built)") == 1;
        }

        public void MarkHandsBuilt(List<int> handIds)
        {
            // All ids go into one UPDATE as an integer array.
            QueryExtensions.ExecuteNonQuery("UPDATE hands SET is_built = true WHERE hand_id = ANY(:ids)",
                new NpgsqlParameter("ids", NpgsqlDbType.Array | NpgsqlDbType.Integer) { Value = handIds.ToArray() });
        }

        /// <summary>
        /// Deletes every built statistic, in one transaction: the players' statistics and
        /// winnings and the built hands counter; hands and summaries become unbuilt again. The
        /// imported hands, summaries and base stats stay.
        /// </summary>
        public static void ClearAllStatistics()
        {
            LogSessions.Main.EnterMethod("UnbuiltHandsProvider.ClearAllStatistics");

            QueryExtensions.ExecuteNonQuery(
                "DELETE FROM player_statistics; " +
                "DELETE FROM player_pdi; " +
                "UPDATE hands SET is_built = false WHERE is_built; " +
                "UPDATE tournament_summaries SET is_built = false WHERE is_built; " +
                "DELETE FROM key_values WHERE key = :key",
                new NpgsqlParameter("key", NpgsqlDbType.Text) { Value = DatabaseService.BuiltHandsCountKey });
            // Nothing half-saved is left.
            DatabaseService.IsPlayersPdiConsistent = true;

            // Workflow.Get gives null for a service that is not registered, which is then skipped.
            // The summaries provider forgets its cached count, so the count is read from the table
            // again.
            Workflow.Get<PsdCache>()?.Clear();
            Workflow.Get<UnbuiltTournamentSummariesProvider>()?.Clear();
            Workflow.EventAggregator.GetEvent<StatisticsCleared>().Publish(null);

            LogSessions.Main.LeaveMethod("UnbuiltHandsProvider.ClearAllStatistics");
        }
    }
}
