using System;
using System.Collections.Generic;
using ProtoBuf;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// The 2.0 bet-sizing buckets, kept in Config\betSizing.cg and in each filter that set its own.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class ConfigBetSizing : IOldConvert<ZenreVex.Config.ConfigBetSizing>
	{
		[ProtoMember(1)]
		public bool DoNotCalculateBetSizingStats;

		[ProtoMember(2)]
		public List<BetSizingOption> BetSizingOptions = new List<BetSizingOption>();

		public ZenreVex.Config.ConfigBetSizing Convert()
		{
			return FilterConverter.ConvertConfigBetSizing(this);
		}
	}
}
