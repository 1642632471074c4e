using System;
using System.Linq;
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

		/// <summary>
		/// One of the filters of the formula depends on the board cards.
		/// </summary>
		public bool DependsOnBoard()
		{
			return Expression.FiltersIds.GetFilters().Any(x => x != null && x.DependsOnBoard());
		}

		/// <summary>
		/// One of the filters of the formula depends on the player's hole cards.
		/// </summary>
		public bool DependsOnHoleCardsPs()
		{
			return Expression.FiltersIds.GetFilters().Any(x => x != null && x.DependsOnHoleCardsPs());
		}
	}
}
