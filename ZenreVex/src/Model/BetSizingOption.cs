using System;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
	/// <summary>
	/// One bet-sizing bucket of a filter: an action type on a hand stage whose amount and
	/// effective stack fall into the given ranges. Exactly one of ToPot, InBB, InM and
	/// ToPrevAction names the unit both ranges are measured in.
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

		/// <summary>
		/// Effective stack before the action, in the same unit as AmountRange.
		/// </summary>
		[ProtoMember(4)]
		public Range StacksizeToXRange;

		/// <summary>
		/// Only all-in (or almost all-in) actions match.
		/// </summary>
		[ProtoMember(5)]
		public bool IsAllin;

		/// <summary>
		/// Only actions that are not almost all-in match.
		/// </summary>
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

		[ProtoMember(11)]
		public string Description;

		/// <summary>
		/// The id the option's stats are kept under, worked out from its settings (not from its
		/// description), so an option changed into another sizing gets stats of its own; never 0,
		/// which stands for no sizing.
		/// </summary>
		public int IdShort
		{
			get
			{
				unchecked
				{
					int id = 17;
					foreach (double value in new[] { (double)ActionType, (double)HandStage, AmountRange?.Left ?? 0, AmountRange?.Right ?? 0, StacksizeToXRange?.Left ?? 0, StacksizeToXRange?.Right ?? 0 })
						id = id * 31 + value.GetHashCode();
					foreach (bool flag in new[] { IsAllin, NotAllin, InBB, InM, ToPot, ToPrevAction })
						id = id * 31 + (flag ? 1 : 0);
					return id == 0 ? 1 : id;
				}
			}
		}
	}
}
