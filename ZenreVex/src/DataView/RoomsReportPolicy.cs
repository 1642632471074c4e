/*
 * Groups report hands by the room each hand was played in.
 */
using System.Runtime.CompilerServices;
using ZenreVex.DataModel;

namespace ZenreVex.DataView;

public class RoomsReportPolicy : IReportGroupPolicy
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public object GetGroup(ReportHandData reportHandData)
    {
        return reportHandData.Room;
    }
}
