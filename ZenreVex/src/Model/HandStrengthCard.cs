using System;
using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// A bracketed part of a filter's hand strength expression: cells, operators and nested cards
	/// in reading order.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class HandStrengthCard : ProtoObject
	{
		/// <summary>
		/// HandStrengthCardCell, HandStrengthCardOperator and nested HandStrengthCard items.
		/// </summary>
		[ProtoMember(1)]
		public List<ProtoObject> Items = new List<ProtoObject>();

		/// <summary>
		/// The cells of the card and of its nested cards, in reading order.
		/// </summary>
		public IEnumerable<HandStrengthCardCell> GetAllCells()
		{
			foreach (ProtoObject item in Items)
			{
				if (item is HandStrengthCardCell cell)
					yield return cell;
				else if (item is HandStrengthCard card)
					foreach (HandStrengthCardCell nestedCell in card.GetAllCells())
						yield return nestedCell;
			}
		}
	}
}
