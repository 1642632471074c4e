using System.Runtime.CompilerServices;
using ZenreVex.DataModel;

namespace ZenreVex.DataView;

/// <summary>
/// Groups report hands by the big blind, in dollars or chips as the report hand filter reads it.
/// </summary>
public class BbAmountReportPolicy : IReportGroupPolicy
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public object GetGroup(ReportHandData reportHandData)
    {
        return reportHandData.BbAmountInDollarsOrChips;
    }
}
