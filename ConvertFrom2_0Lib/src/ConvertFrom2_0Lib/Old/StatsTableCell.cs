using System;
using ProtoBuf;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// One cell of a 2.0 stats table: the stat of a filter (FilterId), of an expression stat
	/// (ExpressionStatId) or a text; an id of 0 is unset.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class StatsTableCell
	{
		[ProtoMember(1)]
		public int Column;

		[ProtoMember(2)]
		public int Row;

		[ProtoMember(3)]
		public string Text;

		[ProtoMember(4)]
		public int FilterId;

		[ProtoMember(5)]
		public int ExpressionStatId;
	}
}
