using System;
using ProtoBuf;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
	/// <summary>
	/// A postflop diagram dragged onto a stats table: its settings, the number of columns and rows
	/// it takes, and the cell it is dropped on.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class PostflopDiagramDragInfo
	{
		[ProtoMember(1)]
		public PostflopDiagramCellContent Diagram = new PostflopDiagramCellContent();

		[ProtoMember(2)]
		public int ColumnSpan = 3;

		[ProtoMember(3)]
		public int RowSpan = 2;

		/// <summary>
		/// The cell dropped on, set by the table the diagram lands on.
		/// </summary>
		public int DropColumn;

		public int DropRow;
	}
}
