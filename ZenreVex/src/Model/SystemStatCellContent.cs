using System;
using System.Collections.Generic;
using System.Windows;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;

namespace ZenreVex.Model
{
	/// <summary>
	/// Cell content showing one of the built-in player values rather than a filter stat.
	/// </summary>
	[Serializable]
	[ProtoContract]
	[ProtoInclude(10, typeof(StacksizeCellContent)),
	 ProtoInclude(11, typeof(CashWinRateCellContent)),
	 ProtoInclude(12, typeof(NicknameCellContent))]
	public class SystemStatCellContent : ProtoObject, IPopupAssignable
	{
		[ProtoMember(1)]
		public Templatable<FontOptions> TemplatableFontOptions;

		/// <summary>
		/// Colours of the value by its range; null when the font colour is kept.
		/// </summary>
		[ProtoMember(2)]
		public List<ColorRange> ColorRanges;

		/// <summary>
		/// Id of the filter whose value picks the colour; 0 when the cell's own value does.
		/// </summary>
		[ProtoMember(3)]
		public int ColorRangesDependancyId;

		[ProtoMember(4)]
		public HorizontalAlignment HorizontalAlignment;

		[ProtoMember(5)]
		public VerticalAlignment VerticalAlignment;

		[ProtoMember(6)]
		public bool IsPopupAssigned;

		[ProtoMember(7)]
		public int AssignedPopupId;

		/// <summary>
		/// Null when the cell sets no font.
		/// </summary>
		public FontOptions FontOptions => TemplatableFontOptions?.Value;

		bool IPopupAssignable.IsPopupAssigned => IsPopupAssigned;

		int IPopupAssignable.AssignedPopupId => AssignedPopupId;
	}
}
