using System;
using System.Collections.Generic;
using ProtoBuf;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// A grid of cells on a 2.0 tab; a position without a cell is empty.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class StatsTable
	{
		[ProtoMember(1)]
		public int ColumnCount;

		[ProtoMember(2)]
		public int RowCount;

		[ProtoMember(3)]
		public List<StatsTableCell> Cells = new List<StatsTableCell>();
	}
}
