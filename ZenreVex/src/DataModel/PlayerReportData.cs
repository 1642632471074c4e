using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// The report hands of a player split into cash and tournament hands; readers that walk the
    /// lists while hands may be added hold LockObject.
    /// </summary>
    public class PlayerReportData
    {
        public readonly object LockObject = new object();

        public List<ReportHandData> CashDatas { get; }

        public List<ReportHandData> TourneysDatas { get; }

        public PlayerReportData(PlayerStatisticsData psd)
        {
            CashDatas = psd.ReportHandDatas.Where(x => !x.IsTourney).ToList();
            TourneysDatas = psd.ReportHandDatas.Where(x => x.IsTourney).ToList();
        }
    }
}
