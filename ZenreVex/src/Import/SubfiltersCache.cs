using System.Collections.Generic;
using System.Linq;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
	/// <summary>
	/// Which filters are subfilters of which. A filter is a subfilter of another when every hand
	/// giving it an opportunity gives the other one too: it sets the same hand options and more,
	/// and the same actions up to the other's case action, where the player acts too, without stat
	/// ranges there. Only filters with one line of actions, whose streets are not combined with OR
	/// and set no details, are related this way, and a filter that sets a hand strength is no
	/// parent of another.
	/// </summary>
	public class SubfiltersCache
	{
		private readonly Dictionary<Filter, List<KeyValuePair<Streets, ActionInFilter>>> lines = new Dictionary<Filter, List<KeyValuePair<Streets, ActionInFilter>>>();

		public SubfiltersCache(List<Filter> filters)
		{
			foreach (var filter in filters)
			{
				var streets = new FilterCheckProxy(filter).StreetRows;
				lines[filter] = !filter.IsStreetsOR && filter.Streets.All(x => x.StreetDetails == null || x.StreetDetails.IsDefault()) && streets.All(x => x.Value.Count == 1)
					? streets.SelectMany(x => x.Value[0].Select(a => new KeyValuePair<Streets, ActionInFilter>(x.Key, a))).ToList()
					: null;
			}
		}

		/// <summary>
		/// Index of the player's last action in the filter's line; -1 when it has no line or sets
		/// no action of the player.
		/// </summary>
		public int GetCaseIndex(Filter filter)
		{
			return lines[filter]?.FindLastIndex(x => x.Value.IsPlayersAction) ?? -1;
		}

		public int GetLineLength(Filter filter)
		{
			return lines[filter]?.Count ?? 0;
		}

		public bool IsSubFilter(Filter subfilter, Filter filter)
		{
			var line = lines[filter];
			var subline = lines[subfilter];
			int caseIndex = GetCaseIndex(filter);
			if (subfilter == filter || caseIndex < 0 || subline == null || subline.Count <= caseIndex || !filter.HandStregth.IsDefault())
				return false;

			if (!filter.HandOptions.All(x => subfilter.HandOptions.TryGetValue(x.Key, out double value) && value == x.Value))
				return false;

			for (int i = 0; i < caseIndex; i++)
			{
				if (!IsSameStep(line[i], subline[i]))
					return false;
			}

			return subline[caseIndex].Key == line[caseIndex].Key && subline[caseIndex].Value.IsPlayersAction
			       && (subline[caseIndex].Value.Positions & ~line[caseIndex].Value.Positions) == 0 && line[caseIndex].Value.StatRanges.Count == 0;
		}

		/// <summary>
		/// Whether every opportunity of the subfilter is a case of the filter: the filter's line
		/// ends with its case action, which the subfilter sets too before its own case.
		/// </summary>
		public bool RequiresHitCase(Filter subfilter, Filter filter)
		{
			int caseIndex = GetCaseIndex(filter);
			return IsSubFilter(subfilter, filter) && GetLineLength(filter) == caseIndex + 1 && GetCaseIndex(subfilter) > caseIndex
			       && IsSameStep(lines[filter][caseIndex], lines[subfilter][caseIndex]);
		}

		private static bool IsSameStep(KeyValuePair<Streets, ActionInFilter> step1, KeyValuePair<Streets, ActionInFilter> step2)
		{
			ActionInFilter action1 = step1.Value;
			ActionInFilter action2 = step2.Value;
			return step1.Key == step2.Key && action1.IsPlayersAction == action2.IsPlayersAction && action1.Type == action2.Type
			       && action1.Positions == action2.Positions && action1.PlayerId == action2.PlayerId
			       && action1.StatRanges.Count == 0 && action2.StatRanges.Count == 0
			       && action1.Pars.Count == action2.Pars.Count && action1.Pars.All(x => action2.Pars.TryGetValue(x.Key, out double value) && value == x.Value);
		}
	}
}
