using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// A condition on a player's stored statistics: the value of the stat kept for filter FilterId
	/// must lie in Range, counted only once the player has at least MinOpportuniesCount
	/// opportunities for it.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class FilterStatRange
	{
		[ProtoMember(1)]
		public int FilterId;

		/// <summary>
		/// A stat is a percentage, so a new condition spans 0 to 100.
		/// </summary>
		[ProtoMember(2)]
		public Range Range = new Range(0, 100);

		[ProtoMember(3)]
		public int MinOpportuniesCount;

		/// <summary>
		/// For example "VPIP: 20 - 30, min 50 opps". FilterId must refer to a loaded filter.
		/// </summary>
		public string GetDescription()
		{
			string description = Range.GetDescription(FilterId.GetFilter().Name, 2);
			if (MinOpportuniesCount > 0)
				description += $", min {MinOpportuniesCount} opps";
			return description;
		}
	}
}
