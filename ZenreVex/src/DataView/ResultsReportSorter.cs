/*
 * Orders winnings report rows by the game type stored in each row's Title. It compares the
 * big-blind amount first, then table size, then the no-limit, pot-limit, limit, zoom and cap flags
 * in that order, and the first field that differs decides. SortDirection only flips the sign. In
 * ascending order, a smaller value or a false flag comes first. Rows that match on every field
 * compare as 0.
 */
using System.ComponentModel;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView;

public class ResultsReportSorter : ICustomSorter
{
    public ListSortDirection SortDirection { get; set; }

    public int Compare(object x, object y)
    {
        var reportGameTypeX = x.Cast<WinningsReportRow>().Title.Cast<ReportGameType>();
        var reportGameTypeY = y.Cast<WinningsReportRow>().Title.Cast<ReportGameType>();
        // The sign used for "x after y" is +1 ascending and -1 descending. For example, BBAmount 2
        // against 5 in ascending order returns -num, which is -1, so x sorts first.
        var num = SortDirection == ListSortDirection.Ascending ? 1 : -1;
        if (reportGameTypeX.BBAmount != reportGameTypeY.BBAmount)
        {
            return reportGameTypeX.BBAmount > reportGameTypeY.BBAmount ? num : -num;
        }

        if (reportGameTypeX.TableSize != reportGameTypeY.TableSize)
        {
            return reportGameTypeX.TableSize > reportGameTypeY.TableSize ? num : -num;
        }

        // A row whose flag is set sorts after one without it in ascending order and before it in
        // descending order.
        if (reportGameTypeX.IsNoLimit != reportGameTypeY.IsNoLimit)
        {
            return reportGameTypeX.IsNoLimit ? num : -num;
        }

        if (reportGameTypeX.IsPotLimit != reportGameTypeY.IsPotLimit)
        {
            return reportGameTypeX.IsPotLimit ? num : -num;
        }

        if (reportGameTypeX.IsLimit != reportGameTypeY.IsLimit)
        {
            return reportGameTypeX.IsLimit ? num : -num;
        }

        if (reportGameTypeX.IsZoom != reportGameTypeY.IsZoom)
        {
            return reportGameTypeX.IsZoom ? num : -num;
        }

        if (reportGameTypeX.IsCap != reportGameTypeY.IsCap)
        {
            return reportGameTypeX.IsCap ? num : -num;
        }

        return 0;
    }
}
