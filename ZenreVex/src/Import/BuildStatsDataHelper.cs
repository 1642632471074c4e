using System.Collections.Generic;
using System.Linq;
using ZenreVex.DataModel;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
	/// <summary>
	/// Checks a hand against the filters graph for each player of the hand.
	/// </summary>
	public class BuildStatsDataHelper
	{
		public BuildStatsHandData GetBuildStatsHandData(Hand hand, List<FilterGroupProxy> filterGroups, FiltersGraph filtersGraph)
		{
			var data = new BuildStatsHandData();
			foreach (var player in hand.Players)
			{
				var playerData = new PlayerCheckData { Player = player.Nickname.ToNicknameRoom(hand.Room), AmountWon = player.AmountWonInHand };
				foreach (var node in filtersGraph.RootNodes)
					CheckNode(node, hand, player, filterGroups, playerData.FilterDatas);
				data.PlayerDatas.Add(playerData);
			}

			return data;
		}

		/// <summary>
		/// The subfilters of a filter that gave the player no opportunity give none either, so
		/// they are not checked.
		/// </summary>
		private static void CheckNode(FiltersGraphNode node, Hand hand, PlayerInHand player, List<FilterGroupProxy> filterGroups, Dictionary<int, CheckFilterData> filterDatas)
		{
			var checkData = node.FilterCheckProxy.Check(hand, player);
			if (checkData == null)
				return;

			node.FilterCheckProxy.CheckGroups(checkData, filterGroups);
			filterDatas[node.Filter.Id] = checkData;
			node.ChildNodesOpp.ForEach(x => CheckNode(x, hand, player, filterGroups, filterDatas));
			if (checkData.HitCaseOpp.Case)
				node.ChildNodesCase.ForEach(x => CheckNode(x, hand, player, filterGroups, filterDatas));
		}
	}
}
