using System;
using ProtoBuf;

namespace ClientServerCommon
{
	/// <summary>
	/// A subscription as the licence server reports it. Stake limits are in cents: a no-limit big
	/// blind of 0.50 is 50.
	/// </summary>
	[ProtoContract]
	public class SubscriptionInfo
	{
		[ProtoMember(1)] public bool IsActive;
		[ProtoMember(2)] public DateTime DateEnds;
		[ProtoMember(3)] public int DaysLeft;
		[ProtoMember(4)] public bool IsSymmetric;
		[ProtoMember(5)] public int NlCashMaxBb;
		[ProtoMember(6)] public int LimCashMaxBb;
		[ProtoMember(7)] public int MaxBuyinInCents;
	}
}
