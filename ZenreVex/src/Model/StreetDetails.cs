using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// Conditions on the start of a street in a filter: how many players and how large a pot it
	/// began with.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class StreetDetails
	{
		[ProtoMember(1)]
		public Range InitialPlayersCountRange;

		[ProtoMember(2)]
		public Range InitialPotRange;

		/// <summary>
		/// No condition is set: each range is unset or at its default (2 to 10 players, any pot).
		/// </summary>
		public bool IsDefault()
		{
			return (InitialPlayersCountRange == null || InitialPlayersCountRange.IsFrom2To10)
			       && (InitialPotRange == null || InitialPotRange.IsZeroToInf);
		}
	}
}
