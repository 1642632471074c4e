using System;
using System.Collections.Generic;
using System.Windows;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;

namespace ZenreVex.Model
{
	/// <summary>
	/// Cell content showing the value of a saved entity (a filter or an expression stat), referred
	/// to by its id. The entity type is given by the generic subtype.
	/// </summary>
	[Serializable]
	[ProtoContract]
	[ProtoInclude(10, typeof(StatCellContent<Filter>)),
	 ProtoInclude(11, typeof(StatCellContent<ExpressionStat>))]
	public abstract class StatCellContent : ProtoObject, IPopupAssignable
	{
		[ProtoMember(1)]
		public int EntityId;

		[ProtoMember(2)]
		public Templatable<FontOptions> TemplatableFontOptions;

		/// <summary>
		/// Colours of the value by its range; null when the font colour is kept.
		/// </summary>
		[ProtoMember(3)]
		public List<ColorRange> ColorRanges;

		/// <summary>
		/// Id of the filter whose value picks the colour; 0 when the cell's own value does.
		/// </summary>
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
		/// The value against hero is not shown in brackets after the value.
		/// </summary>
		[ProtoMember(9)]
		public bool DoNotShowVsHeroStatInScopes;

		/// <summary>
		/// The value against hero never takes the place of the value.
		/// </summary>
		[ProtoMember(12)]
		public bool DoNotSubstituteByVsHeroStat;

		/// <summary>
		/// Null when the cell sets no font.
		/// </summary>
		public FontOptions FontOptions => TemplatableFontOptions?.Value;

		bool IPopupAssignable.IsPopupAssigned => IsPopupAssigned;

		int IPopupAssignable.AssignedPopupId => AssignedPopupId;
	}
}
