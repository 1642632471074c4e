/*
 * Compares two HandInTabsData rows by the date their hand was played. SortDirection decides which
 * operand is compared to the other.
 */
#region

using System;
using System.ComponentModel;
using ZenreVex.Common;

#endregion

namespace ZenreVex.DataView
{
    public class HandsInTabDatePlayerSorter : ICustomSorter
    {
        public int Compare(object x, object y)
        {
            var handInTabsDataX = (HandInTabsData)x;
            var handInTabsDataY = (HandInTabsData)y;

            // Descending compares x's date to y's; any other value swaps the operands, which
            // reverses the sign of every result.
            if (SortDirection == ListSortDirection.Descending)
            {
                var date2 = handInTabsDataX.HandViewProps.Hand.DatePlayed;

                return date2.CompareTo(handInTabsDataY.HandViewProps.Hand.DatePlayed);
            }

            var date = handInTabsDataY.HandViewProps.Hand.DatePlayed;

            return date.CompareTo(handInTabsDataX.HandViewProps.Hand.DatePlayed);
        }

        public ListSortDirection SortDirection { get; set; }
    }
}
