using System;
using System.Collections.Generic;
using System.Windows;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;

namespace ZenreVex.Model
{
	/// <summary>
	/// Plain text in a stats table cell, such as a row or column title.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class TextCellContent : ProtoObject, IPopupAssignable
	{
		[ProtoMember(1)]
		public string Text;

		public TextCellContent()
		{
		}

		public TextCellContent(string text)
		{
			Text = text;
		}

		[ProtoMember(2)]
		public Templatable<FontOptions> TemplatableFontOptions;

		/// <summary>
		/// Colours of the text by the value of the filter ColorRangesDependancyId; null when the
		/// font colour is kept.
		/// </summary>
		[ProtoMember(3)]
		public List<ColorRange> ColorRanges;

		[ProtoMember(4)]
		public int ColorRangesDependancyId;

		[ProtoMember(5)]
		public HorizontalAlignment HorizontalAlignment;

		[ProtoMember(6)]
		public VerticalAlignment VerticalAlignment;

		[ProtoMember(7)]
		public bool IsPopupAssigned;

		[ProtoMember(8)]
		public int AssignedPopupId;

		/// <summary>
		/// Null when the cell sets no font.
		/// </summary>
		public FontOptions FontOptions => TemplatableFontOptions?.Value;

		bool IPopupAssignable.IsPopupAssigned => IsPopupAssigned;

		int IPopupAssignable.AssignedPopupId => AssignedPopupId;
	}
}
