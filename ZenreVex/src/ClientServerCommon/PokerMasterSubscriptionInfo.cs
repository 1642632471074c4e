using System;
using ProtoBuf;

namespace ClientServerCommon
{
	/// <summary>
	/// A PokerMaster subscription as the licence server reports it. NlCashMaxBb is the highest
	/// big blind the HUD is shown at; int.MaxValue means no limit.
	/// </summary>
	[ProtoContract]
	public class PokerMasterSubscriptionInfo
	{
		[ProtoMember(1)] public bool IsActive;
		[ProtoMember(2)] public DateTime DateEnds;
		[ProtoMember(3)] public int DaysLeft;
		[ProtoMember(4)] public bool IsHyper;
		[ProtoMember(5)] public int NlCashMaxBb;
		[ProtoMember(6)] public bool IsManualMiningEnabled;
		[ProtoMember(7)] public bool IsDynamicsEnabled;
	}
}
