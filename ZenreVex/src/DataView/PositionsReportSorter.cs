/*
 * Sorts winnings report rows by the position each row's Title converts to. Straddle always comes
 * first, whatever the direction. Any other two positions are ordered by their value, ascending or
 * descending according to SortDirection. Rows with the same position compare as equal.
 */
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class PositionsReportSorter : ICustomSorter, IComparer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Compare(object x, object y)
        {
            var reportRow1 = x.Cast<WinningsReportRow>();
            var reportRow2 = y.Cast<WinningsReportRow>();

            var first = reportRow1.Title.Cast<Positions>();
            var second = reportRow2.Title.Cast<Positions>();
            if (second == first)
            {
                return 0;
            }

            // Straddle is checked before SortDirection is read, so flipping the direction never
            // moves it from the top.
            if (first == Positions.Straddle)
            {
                return -1;
            }

            if (second == Positions.Straddle)
            {
                return 1;
            }

            // Equal positions have already returned 0, so only strict order decides here. For
            // example, ascending with first below second gives -1, and descending gives 1.
            if (SortDirection == ListSortDirection.Ascending)
            {
                if (first <= second)
                {
                    return -1;
                }

                return 1;
            }

            if (first > second)
            {
                return -1;
            }

            return 1;
        }

        public ListSortDirection SortDirection { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
