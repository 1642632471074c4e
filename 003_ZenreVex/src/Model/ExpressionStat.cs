using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	/// <summary>
	/// A saved stat computed by a formula over the statistics of filters.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class ExpressionStat : MultiEntity
	{
		[ProtoMember(1)]
		public StatisticalExpression Expression;

		/// <summary>
		/// Creates a stat with no formula; protobuf-net uses this when loading.
		/// </summary>
		public ExpressionStat()
		{
		}

		public ExpressionStat(StatisticalExpression expression)
		{
			Expression = expression;
		}
	}
}
