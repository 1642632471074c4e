using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// The logical operator between two items of a hand strength card.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class HandStrengthCardOperator : ProtoObject
	{
		[ProtoMember(1)]
		public HandStrengthOperators Operator;
	}
}
