using System;
using ProtoBuf;

namespace ZenreVex.Model
{
	/// <summary>
	/// A formula over filter statistics, such as "Cases(12) / Opps(12) * 100", together with the
	/// ids of the filters it refers to.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class StatisticalExpression
	{
		[ProtoMember(1)]
		public string Value;

		/// <summary>
		/// Ids of the filters named in Value, in the order they appear; an id may repeat.
		/// </summary>
		[ProtoMember(2)]
		public int[] FiltersIds;

		/// <summary>
		/// Used by protobuf-net when loading.
		/// </summary>
		private StatisticalExpression()
		{
		}

		public StatisticalExpression(string value, int[] filtersIds)
		{
			Value = value;
			FiltersIds = filtersIds;
		}
	}
}
