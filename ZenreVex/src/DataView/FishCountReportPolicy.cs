using System.Runtime.CompilerServices;
using ZenreVex.DataModel;

namespace ZenreVex.DataView;

/// <summary>
/// Groups report hands by the number of fish at the table.
/// </summary>
public class FishCountReportPolicy : IReportGroupPolicy
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public object GetGroup(ReportHandData reportHandData)
    {
        return reportHandData.FishCount;
    }
}
