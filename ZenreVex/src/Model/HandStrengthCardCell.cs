using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// One condition of a hand strength expression: the player's made hand on each street and the
	/// board texture. A zero mask places no condition on its street; a set mask is met when the
	/// hand or board shares at least one flag with it.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class HandStrengthCardCell : ProtoObject
	{
		[ProtoMember(1)]
		public HandValues FlopHandValueMask;

		[ProtoMember(2)]
		public HandValues TurnHandValueMask;

		[ProtoMember(3)]
		public HandValues RiverHandValueMask;

		[ProtoMember(4)]
		public FlopBoard FlopBoardMask;

		[ProtoMember(5)]
		public TurnBoard TurnBoardMask;

		[ProtoMember(6)]
		public RiverBoard RiverBoardMask;

		/// <summary>
		/// True when the cell sets a board texture on any street, so whether it holds depends on
		/// the board cards and not only on the player's hand.
		/// </summary>
		public bool RequiresBoardHit
		{
			get { return FlopBoardMask != 0 || TurnBoardMask != 0 || RiverBoardMask != 0; }
		}
	}
}
