using System;
using System.Windows;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// The look of a cell copied to be pasted on other cells: font, alignment and background.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class CellStyle
	{
		/// <summary>
		/// Null when the cell's content has no font.
		/// </summary>
		[ProtoMember(1)]
		public Templatable<FontOptions> FontOptions;

		[ProtoMember(2)]
		public VerticalAlignment VerticalAlignment;

		[ProtoMember(3)]
		public HorizontalAlignment HorizontalAlignment;

		[ProtoMember(4)]
		public Templatable<CellBackground> Background;
	}
}
