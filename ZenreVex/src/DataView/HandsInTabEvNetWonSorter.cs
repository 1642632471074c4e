/*
 * Orders HandInTabsData rows by EvNetWon, with SortDirection choosing the operand order.
 */
#region

using System.ComponentModel;
using ZenreVex.Common;

#endregion

namespace ZenreVex.DataView
{
    public class HandsInTabEvNetWonSorter : ICustomSorter
    {
        public int Compare(object x, object y)
        {
            var handInTabsDataX = (HandInTabsData)x;
            var handInTabsDataY = (HandInTabsData)y;

            double netWonInEv;

            // Descending returns x.CompareTo(y) and other directions return y.CompareTo(x); for x
            // 2.5 and y -1 that gives 1 versus -1. double.CompareTo ranks NaN below every number.
            if (SortDirection == ListSortDirection.Descending)
            {
                netWonInEv = handInTabsDataX.EvNetWon;

                return netWonInEv.CompareTo(handInTabsDataY.EvNetWon);
            }

            netWonInEv = handInTabsDataY.EvNetWon;

            return netWonInEv.CompareTo(handInTabsDataX.EvNetWon);
        }

        public ListSortDirection SortDirection { get; set; }
    }
}
