using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// One cell of a stats table, placed by its top-left column and row.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class StatsTableCell
	{
		[ProtoMember(1)]
		public int Column;

		[ProtoMember(2)]
		public int Row;

		/// <summary>
		/// Text, a filter or expression stat value, or another kind of cell content; null for an
		/// empty cell.
		/// </summary>
		[ProtoMember(3)]
		public ProtoObject Content;

		[ProtoMember(4)]
		public bool IsDisplayOptionsHidden;

		public bool IsTextual
		{
			get { return Content is TextCellContent; }
		}

		/// <summary>
		/// Null unless the cell holds text.
		/// </summary>
		public TextCellContent TextContent
		{
			get { return Content as TextCellContent; }
		}

		/// <summary>
		/// Id of the filter whose stat the cell shows; null when the cell shows no filter stat.
		/// </summary>
		public int? ContentFilterId
		{
			get { return (Content as StatCellContent<Filter>)?.EntityId; }
		}

		/// <summary>
		/// Id of the expression stat the cell shows; null when the cell shows none.
		/// </summary>
		public int? ContentExpressionStatId
		{
			get { return (Content as StatCellContent<ExpressionStat>)?.EntityId; }
		}

		public override string ToString()
		{
			return IsTextual
				? $"{Column}; {Row} \"{TextContent.Text}\""
				: $"{Column}; {Row}";
		}
	}
}
