using System.Collections.Generic;
using System.Linq;
using ZenreVex.DataModel;

namespace ZenreVex.Import
{
	public partial class FilterCheckProxy
	{
		/// <summary>
		/// Sets the postflop diagram groups and the board groups of the filter that the hand falls
		/// into for the player: those whose own filter the hand hits.
		/// </summary>
		public void CheckGroups(CheckFilterData checkData, List<FilterGroupProxy> filterGroups)
		{
			var groupsIds = Filter.GetPostflopGroupsIds();
			if (groupsIds.Count > 0)
				checkData.HitedGroups = GetHitedGroups(groupsIds, checkData, filterGroups).ToList();

			var boardGroupsIds = Filter.GetBoardGroupIds();
			if (boardGroupsIds.Count > 0)
				checkData.HitedBoardGroups = GetHitedGroups(boardGroupsIds, checkData, filterGroups).Select(x => (ushort)x).ToList();
		}

		private static IEnumerable<int> GetHitedGroups(List<int> groupsIds, CheckFilterData checkData, List<FilterGroupProxy> filterGroups)
		{
			return filterGroups
				.Where(x => groupsIds.Contains(x.FilterGroup.Id) && x.FilterCheckProxy.Check(checkData.Hand, checkData.PlayerInHand)?.HitCaseOpp.Case == true)
				.Select(x => x.ShortId);
		}
	}
}
