/*
 * Saves, loads and deletes range report results in a reports table keyed by report_id. Each row
 * holds a protobuf header and, for smaller results, the serialized data in a bytea column. Larger
 * results are split into parts stored as PostgreSQL large objects, and their ids are kept in the
 * header. Loading and deleting both read the header first to choose the path. Saving deletes any
 * existing row before inserting. The class can also merge per-player statistics for a set of
 * players.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Database;
using ZenreVex.Poker;

namespace ZenreVex.RangeResearch
{
    public class RangeResearchDbServiceOnlyPlayers: IRangeResearchDbService
    {
        /// <summary>
        /// Hand count at or above which a result that has filter data is stored as large objects
        /// instead of bytea.
        /// </summary>
        public const int MaxHandsToStoreAsBytea = 50000000;

        public const int ChunksCountToSplitLargeObject = 20;

        public void SaveReport(RangeReportResult result)
        {
            if (result == null)
            {
                throw new ArgumentNullException(nameof(result));
            }

            DeleteReport(result.Header.Report.Id);

            LogSessions.RangeResearch.EnterMethod("SaveReport");

            var sw = Stopwatch.StartNew();

            // The bytea path is taken when there is no data, when there are fewer hands than
            // MaxHandsToStoreAsBytea, or when there are no filters to divide among the parts.
            if (result.Data.Data == null || result.Data.Data.HandsCount < MaxHandsToStoreAsBytea || result.Data.Data.FiltersData.Count == 0)
            {
                result.Header.IsSavedAsLargeObjects = false;
                result.Header.LargeObjectIds = null;

                LogSessions.RangeResearch.LogMessage($"Saving report data as bytea cell, hands={result.Data.Data?.HandsCount}");
            
                QueryExtensions.ExecuteNonQuery($"INSERT INTO reports(report_id, header, data) VALUES({result.Header.Report.Id}, :header, :data)",
                    new Npgsql.NpgsqlParameter("header", NpgsqlTypes.NpgsqlDbType.Bytea) { Value = ProtoHelper.SerializeToBytes(result.Header) },
                    new Npgsql.NpgsqlParameter("data", NpgsqlTypes.NpgsqlDbType.Bytea) { Value = ProtoHelper.SerializeToBytes(result.Data) });
            }
            else
            {
                LogSessions.RangeResearch.LogMessage($"Saving report data as large object, hands={result.Data.Data?.HandsCount}");

                result.Header.IsSavedAsLargeObjects = true;

                // SplitOn gets the filter count divided by chunksCount, with a minimum of 1. For
                // example, 1000 filters give 20; above 300,000,000 hands chunksCount is 2, so 1000
                // filters give 500; 30 filters give 1.
                var chunksCount = 50;
                if (result.Data.Data.HandsCount > 300000000)
                {
                    chunksCount = 2;
                }

                result.Header.LargeObjectIds = result.Data
                    .SplitOn(Math.Max(1, result.Data.Data.FiltersData.Count / chunksCount))
                    .Select(x => PgDatabaseHelper.SerializeLargeObect(x))
                    .ToList();

                // Only the header is inserted here; the data is in the large objects whose ids the
                // header carries.
                QueryExtensions.ExecuteNonQuery($"INSERT INTO reports(report_id, header) VALUES({result.Header.Report.Id}, :header)",
                    new Npgsql.NpgsqlParameter("header", NpgsqlTypes.NpgsqlDbType.Bytea) { Value = ProtoHelper.SerializeToBytes(result.Header) });
            }

            sw.Stop();

            LogSessions.RangeResearch.LogMessage($"Report saved for {sw.Elapsed}");


            LogSessions.RangeResearch.LeaveMethod("SaveReport");
        }

        //Load data from database into ram
        public RangeReportResultData GetReportData(int reportId, int gameTypeOptionId, IReportLoadingObserver observer)
        {
            var header = GetReportHeader(reportId);
            
            if (header == null)
            {
                return null;
            }

            // A bytea result is read back from the data column, and a missing row gives null.
            if (!header.IsSavedAsLargeObjects)
            {
                return QueryExtensions.ExecuteQuery(
                    $"SELECT data FROM reports WHERE report_id = {reportId}", dr => ProtoHelper.Deserialize<RangeReportResultData>((byte[])dr[0]))
                    .FirstOrDefault();
            }

            // The parts are read back in the order of the stored ids and combined. A failure is
            // logged and returns null, the same as a missing report.
            try
            {
                return RangeReportResultData.FromSplittedData(header.LargeObjectIds.ToList(x => PgDatabaseHelper.DeserializeLargeObject<RangeReportResultData>(x)));
            }
            catch (Exception e)
            {
                LogSessions.RangeResearch.LogExceptionUnique("in RangeResearchDb.GetReportData", e);
                return null;
            }
        }

        public GameTypeStatData GetReportData(IEnumerable<NicknameRoom> players, IRangeReportBuildObserver observer, int gameTypeOptionId, CancellationToken cancellationToken)
        {
            var result = new GameTypeStatData();

            // Reads the stored statistics of each player with report data ignored, using the range
            // research proto model.
            var providerFromDb = new PsdFromDatabaseProvider()
            {
                IgnoreReportData = true,
                PsdProtoModel = PlayerStatisticsData.RangeReseachTypeModel
            };
            
            foreach (var player in players)
            {
                // Cancellation stops the loop and returns what has been merged so far.
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }

                var psd = providerFromDb.GetPsd(player);

                if (psd != null)
                {
                    var statData = psd.GetGameTypeDataFull(gameTypeOptionId);

                    if (statData != null)
                    {
                        result.AddData(statData);
                    }
                }

                // The observer is told once for each processed player, including players without
                // data for the game type.
                observer?.OnPlayersDataLoaded();
            }

            return result;
        }

        public bool HasData(int reportId)
        {
            // True only when a row exists for the id and the query returns 1.
            return QueryExtensions.ExecuteInt($"SELECT 1 FROM reports WHERE report_id = {reportId}") == 1;
        }

        public void DeleteReport(int reportId)
        {
            var header = GetReportHeader(reportId);

            // Large objects are removed before the row, because their ids are known only from the
            // header. A failure here is logged, and the row is still deleted.
            if (header != null && header.IsSavedAsLargeObjects)
            {
                try
                {
                    //Delete large objects if they exists
                    header.LargeObjectIds?.ForEach(PgDatabaseHelper.DeleteLargeObject);
                }
                catch (Exception e)
                {
                    LogSessions.RangeResearch.LogExceptionUnique("in RangeResearchDb.DeleteReport", e);
                }
            }

            QueryExtensions.ExecuteNonQuery($"DELETE FROM reports WHERE report_id = {reportId}");
        }

        public IEnumerable<RangeReportResultHeader> GetAllReportHeaders()
        {
            return QueryExtensions
                    .ExecuteQuery("SELECT header FROM reports", dr => ProtoHelper.Deserialize<RangeReportResultHeader>((byte[])dr[0]));
        }

        public void ClearReportsData()
        {
            // Each header is cleared and written back with an UPDATE, so the rows stay in the
            // table.
            foreach (var header in this.GetAllReportHeaders())
            {
                header.ClearData();

                SaveReportHeader(header);
            }
        }

        public RangeReportResultHeader GetReportHeader(int reportId)
        {
            return QueryExtensions.ExecuteQuery(
                    $"SELECT header FROM reports WHERE report_id = {reportId}", dr => ProtoHelper.Deserialize<RangeReportResultHeader>((byte[])dr[0]))
                .FirstOrDefault();
        }

        public void SaveReportHeader(RangeReportResultHeader header)
        {
            // Updates an existing row only; if no row has the id, nothing is written.
            QueryExtensions.ExecuteNonQuery(
                $"UPDATE reports SET header = :header WHERE report_id = {header.Report.Id}",
                    new Npgsql.NpgsqlParameter("header", NpgsqlTypes.NpgsqlDbType.Bytea) { Value = ProtoHelper.SerializeToBytes(header) });
        }
    }
}
