using System;
using ProtoBuf;
using ZenreVex.Poker;

namespace ConvertFrom2_0Lib.Old
{
	/// <summary>
	/// One condition of a 2.0 hand strength expression: the board texture on each street and the
	/// player's made hand on one street, HandValueStreet.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class HandStrengthFilterCell
	{
		[ProtoMember(1)]
		public FlopBoard FlopBoardMask;

		[ProtoMember(2)]
		public TurnBoard TurnBoardMask;

		[ProtoMember(3)]
		public RiverBoard RiverBoardMask;

		/// <summary>
		/// Null when the cell places no condition on the made hand.
		/// </summary>
		[ProtoMember(4)]
		public Streets? HandValueStreet;

		[ProtoMember(5)]
		public HandValues HandValueMask;
	}
}
