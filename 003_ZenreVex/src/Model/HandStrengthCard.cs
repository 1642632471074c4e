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
	}
}
