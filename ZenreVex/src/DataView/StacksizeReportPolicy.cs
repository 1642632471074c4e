using System.Runtime.CompilerServices;
using ZenreVex.Common;
using ZenreVex.DataModel;

namespace ZenreVex.DataView;

/// <summary>
/// Groups report hands by the player's starting stack in big blinds: a stack of 45 bb falls in
/// 40-60 bb, one of 100 bb or more in 100+ bb.
/// </summary>
public class StacksizeReportPolicy : IReportGroupPolicy
{
    private static readonly Range[] Ranges =
    {
        new Range(0, 10), new Range(10, 20), new Range(20, 40), new Range(40, 60), new Range(60, 80),
        new Range(80, 100), new Range(100, double.PositiveInfinity)
    };

    [MethodImpl(MethodImplOptions.NoInlining)]
    public object GetGroup(ReportHandData reportHandData)
    {
        var stacksizeInBb = (double)reportHandData.InitialStackSize / reportHandData.BBAmount;
        var i = Ranges.Length - 1;
        while (i > 0 && stacksizeInBb < Ranges[i].Left)
        {
            i--;
        }

        return Ranges[i];
    }
}
