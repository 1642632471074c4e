using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// Settings of a preflop range diagram placed on a stat page: the filter whose hands it shows
	/// and the id of its size (PreflopDiagramAllowedSizes).
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class PreflopDiagramOptions : ProtoObject, IFilterContainer
	{
		[ProtoMember(1)]
		public int FilterId;

		[ProtoMember(2)]
		public int SizeId;

		public PreflopDiagramOptions()
		{
		}

		public PreflopDiagramOptions(int filterId)
		{
			FilterId = filterId;
		}

		int IFilterContainer.FilterId
		{
			get { return FilterId; }
			set { FilterId = value; }
		}
	}
}
