/*
 * Groups report hands by the game type that ReportGameType derives from each hand's data.
 */
using System.Runtime.CompilerServices;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    public class ResultsReportPolicy : IReportGroupPolicy
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetGroup(ReportHandData reportHandData)
        {
            return ReportGameType.FromReportHandData(reportHandData);
        }
    }
}
