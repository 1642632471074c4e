/*
 * Orders seats by how far they sit after an anchor seat around the table. The seat right after the
 * anchor comes first and the anchor itself comes last.
 */
using System;
using System.Collections.Generic;

namespace JalriVo
{
	public partial class DynamicSeatSorterByDistance : IComparer<LiveDynamicSeatState>
	{
		readonly int dealerSeatNmb;
		readonly int tableSize;

		public DynamicSeatSorterByDistance(int dealerSeatNmb, int tableSize)
		{
			this.dealerSeatNmb = dealerSeatNmb;
			this.tableSize = tableSize;
		}

		public int Compare(LiveDynamicSeatState x, LiveDynamicSeatState y)
		{
			if (x == null) throw new ArgumentNullException(nameof(x));
			if (y == null) throw new ArgumentNullException(nameof(y));
			// Negated so larger distances sort first; with anchor 3 and table size 6 the order is
			// 4, 5, 6, 1, 2, 3.
			return -Distance(x.SeatNmb, dealerSeatNmb, tableSize).CompareTo(Distance(y.SeatNmb, dealerSeatNmb, tableSize));
		}

		static int Distance(int a, int d, int e)
		{
			// Seats back from d to a, wrapped by adding e: a=5, d=3, e=6 gives -2+6=4.
			int diff = d - a;
			if (diff < 0)
			{
				diff += e;
			}
			return diff;
		}
	}
}
