/*
 * Turns a stack-size Range row title into text ending in "bb", and accepts only Range titles.
 */
using System.Runtime.CompilerServices;
using ZenreVex.Common;

namespace ZenreVex.DataView;

public class StacksizeReportRowTitleConverter : IReportRowTitleConverter
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string Convert(object rowTitle)
    {
        var range = (Range) rowTitle;
        // For example, Left 20 and Right 40 give "20-40 bb", while Left 100 with an infinite Right
        // gives "100+ bb" for the open-ended top bucket.
        return $"{range.Left}{(double.IsPositiveInfinity(range.Right) ? "+" : "-" + range.Right)} bb";
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool CanConvert(object rowTitle)
    {
        return rowTitle is Range;
    }
}
