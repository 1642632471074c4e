using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// Stat page item content listing the player's hands.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class HandsContainer : ProtoObject, IFilterContainer
	{
		/// <summary>
		/// The filter whose hands the list shows; 0 for none.
		/// </summary>
		[ProtoMember(1)]
		public int FilterId;

		int IFilterContainer.FilterId
		{
			get { return FilterId; }
			set { FilterId = value; }
		}
	}
}
