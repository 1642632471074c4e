using System;
using ProtoBuf;
using ZenreVex.Poker;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// One bet-sizing bucket of 2.0. Its field numbers match ZenreVex.Model.BetSizingOption, so its
	/// protobuf bytes read back as the new type.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class BetSizingOption
	{
		[ProtoMember(1)]
		public ActionTypes ActionType;

		[ProtoMember(2)]
		public HandStage HandStage;

		[ProtoMember(3)]
		public Range AmountRange;

		[ProtoMember(4)]
		public Range StacksizeToXRange;

		[ProtoMember(5)]
		public bool IsAllin;

		[ProtoMember(6)]
		public bool NotAllin;

		[ProtoMember(7)]
		public bool InBB;

		[ProtoMember(8)]
		public bool InM;

		[ProtoMember(9)]
		public bool ToPot;

		[ProtoMember(10)]
		public bool ToPrevAction;
	}
}
