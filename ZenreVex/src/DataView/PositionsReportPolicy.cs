using System.Runtime.CompilerServices;
using ZenreVex.DataModel;

namespace ZenreVex.DataView;

/// <summary>
/// Groups report hands by the player's seat. The positions report takes short-handed tables (six
/// seats or fewer) and the full ring one the larger tables; the other kind's hands get no group.
/// </summary>
public class PositionsReportPolicy : IReportGroupPolicy
{
    private readonly bool isFullRing;

    public PositionsReportPolicy(bool isFullRing)
    {
        this.isFullRing = isFullRing;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public object GetGroup(ReportHandData reportHandData)
    {
        if (reportHandData.TableSize > 6 != isFullRing)
        {
            return null;
        }

        return reportHandData.Position;
    }
}
