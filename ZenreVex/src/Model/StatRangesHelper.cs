using ZenreVex.DataModel;

namespace ZenreVex.Model
{
	public static class StatRangesHelper
	{
		/// <summary>
		/// True when the stat has at least the range's minimum of opportunities and its value lies
		/// in the range (ends included). A stat with too few opportunities, or none, misses.
		/// </summary>
		public static bool HitsStatsRange(FilterStatRange statRange, StatValue statValue)
		{
			if (statValue.Value == null || statValue.Opps < statRange.MinOpportuniesCount)
				return false;

			return statRange.Range.Contains(statValue.Value.Value);
		}
	}
}
