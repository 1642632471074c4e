using System;
using ProtoBuf;

namespace ClientServerCommon
{
	/// <summary>
	/// A PokerMaster trial as the licence server reports it.
	/// </summary>
	[ProtoContract]
	public class PokerMasterTrialInfo
	{
		[ProtoMember(1)] public bool IsActive;
		[ProtoMember(2)] public DateTime DateEnds;
		[ProtoMember(3)] public int DaysLeft;
		[ProtoMember(4)] public bool IsManualMiningAllowed;
	}
}
