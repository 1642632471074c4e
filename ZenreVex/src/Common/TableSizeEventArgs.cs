/*
 * Event arguments that carry a single TableSize to handlers.
 */
using System;

namespace ZenreVex.Common
{
	public class TableSizeEventArgs:EventArgs
	{
		public TableSize TableSize;
	}
}
