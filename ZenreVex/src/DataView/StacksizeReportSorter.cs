/*
 * Orders stack-size report rows by the lower bound of their Range title only. Right is never
 * compared.
 */
using System;
using System.ComponentModel;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView;

public class StacksizeReportSorter : ICustomSorter
{
    public ListSortDirection SortDirection { get; set; }

    public int Compare(object x, object y)
    {
        var range = x.Cast<WinningsReportRow>().Title.Cast<Range>();
        var range2 = y.Cast<WinningsReportRow>().Title.Cast<Range>();
        if (SortDirection != ListSortDirection.Ascending)
        {
            // For descending order the operands are swapped rather than the result being negated.
            return range2.Left.CompareTo(range.Left);
        }

        return range.Left.CompareTo(range2.Left);
    }
}
