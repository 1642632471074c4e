using System;
using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.Poker;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// One action a 2.0 filter looks for, of the hero or of a villain.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class ActionInFilter
	{
		[ProtoMember(1)]
		public ActionTypes Type;

		[ProtoMember(2)]
		public bool IsHerosAction;

		/// <summary>
		/// Flags hold 1 for true; a right bound of -1 means no upper bound.
		/// </summary>
		[ProtoMember(3)]
		public Dictionary<ActionParameters, double> Pars = new Dictionary<ActionParameters, double>();

		/// <summary>
		/// Every seat, Straddle included, when the action is not tied to positions. Required, so a
		/// stored value is never replaced by the initial one.
		/// </summary>
		[ProtoMember(4, IsRequired = true)]
		public Positions Positions = Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;

		[ProtoMember(5)]
		public List<FilterStatRange> StatRanges = new List<FilterStatRange>();

		[ProtoMember(6)]
		public bool IsStatRangesAppliedToLeftVillains;
	}
}
