using System;
using ProtoBuf;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// A 2.0 condition on a player's stat: the stat of filter FilterId must lie in Range once the
	/// player has at least MinOpportuniesCount opportunities for it.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class FilterStatRange
	{
		[ProtoMember(1)]
		public int FilterId;

		[ProtoMember(2)]
		public Range Range = new Range();

		[ProtoMember(3)]
		public int MinOpportuniesCount;
	}
}
