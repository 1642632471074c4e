using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// Cell content showing a postflop diagram of a filter's hands by filter group, with its own
	/// look (see IsOptionsPersonal).
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class PostflopDiagramCellContent : ProtoObject, IFilterContainer
	{
		[ProtoMember(1)]
		public int FilterId;

		[ProtoMember(2)]
		public bool IsVertical;

		[ProtoMember(3)]
		public bool ShowPercents;

		[ProtoMember(4)]
		public bool ShowHandsCount;

		[ProtoMember(5)]
		public bool ShowWeakHandsPercent;

		[ProtoMember(6)]
		public bool IndicatorsHasEqualSizes;

		[ProtoMember(7)]
		public bool DivideValuesByWtsd;

		int IFilterContainer.FilterId
		{
			get { return FilterId; }
			set { FilterId = value; }
		}

		/// <summary>
		/// Whether the cell has a look of its own; a cell none of whose options is set (as one made
		/// for a popup, or saved before cells had options) looks as ConfigPostflopDiagram says.
		/// </summary>
		public bool IsOptionsPersonal()
		{
			return IsVertical || ShowPercents || ShowHandsCount || ShowWeakHandsPercent || IndicatorsHasEqualSizes || DivideValuesByWtsd;
		}
	}
}
