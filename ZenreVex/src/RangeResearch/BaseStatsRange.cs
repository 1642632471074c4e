using System;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.DataModel;

namespace ZenreVex.RangeResearch
{
	/// <summary>
	/// Bounds on a player's basic stats that a range research report keeps players by. Every
	/// range but HandsRange is a percentage; the defaults let every player through.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class BaseStatsRange
	{
		[ProtoMember(1)]
		public Range VpipRange = new Range(0, 100);

		[ProtoMember(2)]
		public Range PfrRange = new Range(0, 100);

		[ProtoMember(3)]
		public Range VpipPfrDifference = new Range(0, 100);

		[ProtoMember(4)]
		public Range LimpRange = new Range(0, 100);

		[ProtoMember(5)]
		public Range HandsRange = new Range(0, double.PositiveInfinity);

		/// <summary>
		/// The hands range is checked against the player's VPIP opportunities.
		/// </summary>
		public bool Contains(BaseStats stats)
		{
			return HandsRange.Contains(stats.VpipOpportunities) && VpipRange.Contains(stats.Vpip) && PfrRange.Contains(stats.Pfr)
				&& VpipPfrDifference.Contains(stats.Vpip - stats.Pfr) && LimpRange.Contains(stats.Limp);
		}
	}
}
