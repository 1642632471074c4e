using System;
using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.Poker;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// What a 2.0 filter looks for on one street.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class StreetFilterOptions
	{
		[ProtoMember(1)]
		public Streets Street;

		/// <summary>
		/// Rows of actions, each in the order they must happen.
		/// </summary>
		[ProtoMember(2)]
		public List<NestedList<ActionInFilter>> Actions = new List<NestedList<ActionInFilter>>();

		/// <summary>
		/// Null when the street places no condition on how it began.
		/// </summary>
		[ProtoMember(3)]
		public StreetDetails StreetDetails;
	}
}
