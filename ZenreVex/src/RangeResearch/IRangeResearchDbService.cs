/*
 * Storage for range reports keyed by an integer report id. Headers and result data are saved and
 * read separately. GetReportData also takes a game type option id and reports progress to an
 * IReportLoadingObserver, while ClearReportsData takes no id.
 */
using System.Collections.Generic;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.RangeResearch
{
    public interface IRangeResearchDbService
    {
        void SaveReport(RangeReportResult result);
        RangeReportResultData GetReportData(int reportId, int gameTypeOptionId, IReportLoadingObserver observer);
        bool HasData(int reportId);
        void DeleteReport(int reportId);
        RangeReportResultHeader GetReportHeader(int reportId);
        IEnumerable<RangeReportResultHeader> GetAllReportHeaders();
        void ClearReportsData();
        void SaveReportHeader(RangeReportResultHeader header);
    }
}
