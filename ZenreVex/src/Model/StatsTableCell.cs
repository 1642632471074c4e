using System;
using System.Windows;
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

		[ProtoMember(5)]
		public int ColumnSpan = 1;

		[ProtoMember(6)]
		public int RowSpan = 1;

		/// <summary>
		/// Null for a cell with no background.
		/// </summary>
		[ProtoMember(7)]
		public Templatable<CellBackground> Background;

		/// <summary>
		/// Null for a cell with no border.
		/// </summary>
		[ProtoMember(8)]
		public Templatable<BorderOptions> Border;

		[ProtoMember(9)]
		public SerializableThickness BorderThickness = new SerializableThickness();

		[ProtoMember(10)]
		public SerializableThickness Padding = new SerializableThickness();

		/// <summary>
		/// When the cell is shown; null shows it always.
		/// </summary>
		[ProtoMember(11)]
		public DisplayOptions DisplayOptions;

		[ProtoMember(12)]
		public VerticalAlignment VerticalAlignment;

		[ProtoMember(13)]
		public HorizontalAlignment HorizontalAlignment;

		/// <summary>
		/// The cell is shown on the hero's own HUD only.
		/// </summary>
		[ProtoMember(14)]
		public bool ShowOnlyOnHero;

		public StatsTableCell()
		{
		}

		public StatsTableCell(int column, int row, ProtoObject content)
		{
			Column = column;
			Row = row;
			Content = content;
		}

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

		/// <summary>
		/// The cell shows nothing: it has no content, or text that is blank.
		/// </summary>
		public bool IsContentDefault()
		{
			return Content == null || IsTextual && string.IsNullOrWhiteSpace(TextContent.Text);
		}

		/// <summary>
		/// The cell shows nothing and draws neither a background nor a border.
		/// </summary>
		public bool IsDefault()
		{
			string background = Background?.Value?.Background;
			return IsContentDefault()
			       && (background == null || background == "Transparent")
			       && BorderThickness.IsDefault();
		}

		/// <summary>
		/// The cell's display options, made default first when it has none.
		/// </summary>
		public DisplayOptions GetOrCreateDisplayOptions()
		{
			return DisplayOptions ?? (DisplayOptions = new DisplayOptions());
		}

		public override string ToString()
		{
			return IsTextual
				? $"{Column}; {Row} \"{TextContent.Text}\""
				: $"{Column}; {Row}";
		}
	}
}
