using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// Cell content showing the value of a saved entity (a filter or an expression stat), referred
	/// to by its id. The entity type is given by the generic subtype.
	/// </summary>
	[Serializable]
	[ProtoContract]
	[ProtoInclude(10, typeof(StatCellContent<Filter>)),
	 ProtoInclude(11, typeof(StatCellContent<ExpressionStat>))]
	public abstract class StatCellContent : ProtoObject
	{
		[ProtoMember(1)]
		public int EntityId;
	}
}
