using System;
using System.Linq;
using ProtoBuf;

namespace ZenreVex.Model
{
	/// <summary>
	/// The hands a filter keeps: the player's starting hands, as the 169 cells of the preflop grid,
	/// and the hand strength expression after the flop as a card tree.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class HandStrengthFilter
	{
		/// <summary>
		/// OverwriteList makes a loaded range replace the constructor's full one instead of being
		/// appended to it.
		/// </summary>
		[ProtoMember(1, OverwriteList = true)]
		public bool[] PreflopRange;

		/// <summary>
		/// True when every cell of PreflopRange is set. IsRequired makes protobuf-net write false
		/// too, so a stored false is not replaced by the constructor's true on load.
		/// </summary>
		[ProtoMember(2, IsRequired = true)]
		public bool IsFullPreflopRange;

		[ProtoMember(3)]
		public HandStrengthCard Card;

		/// <summary>
		/// Every starting hand and an empty card, which keep every hand.
		/// </summary>
		public HandStrengthFilter()
		{
			PreflopRange = Enumerable.Repeat(true, 169).ToArray();
			IsFullPreflopRange = true;
			Card = new HandStrengthCard();
		}

		/// <summary>
		/// Every preflop hand and no hand strength card item: the filter sets no hand strength.
		/// </summary>
		public bool IsDefault()
		{
			return IsFullPreflopRange && (Card == null || Card.Items.Count == 0);
		}
	}
}
