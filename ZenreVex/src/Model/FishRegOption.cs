using System;
using ProtoBuf;
using ZenreVex.DataModel;
using ZenreVex.RangeResearch;

namespace ZenreVex.Model
{
	/// <summary>
	/// How a game type tells regulars from fish: a regular is a player whose basic stats all lie
	/// within RegularStats. The hands range is checked against the player's VPIP opportunities.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class FishRegOption
	{
		[ProtoMember(1)]
		public BaseStatsRange RegularStats = new BaseStatsRange();

		public bool IsReg(BaseStats stats)
		{
			return RegularStats.Contains(stats);
		}
	}
}
