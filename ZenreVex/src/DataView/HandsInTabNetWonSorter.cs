/*
 * Orders HandInTabsData rows by NetWon, using the same operand rule as the EV sorter on the plain
 * net amount.
 */
#region

using System.ComponentModel;
using ZenreVex.Common;

#endregion

namespace ZenreVex.DataView
{
    public class HandsInTabNetWonSorter : ICustomSorter
    {
        public int Compare(object x, object y)
        {
            var handInTabsDataX = (HandInTabsData)x;
            var handInTabsDataY = (HandInTabsData)y;

            double netWon;

            // Descending returns x.CompareTo(y) and other directions return y.CompareTo(x). Two
            // equal NetWon values give 0 either way, so the sort decides their order.
            if (SortDirection == ListSortDirection.Descending)
            {
                netWon = handInTabsDataX.NetWon;

                return netWon.CompareTo(handInTabsDataY.NetWon);
            }

            netWon = handInTabsDataY.NetWon;

            return netWon
                .CompareTo(handInTabsDataX.NetWon);
        }

        public ListSortDirection SortDirection { get; set; }
    }
}
