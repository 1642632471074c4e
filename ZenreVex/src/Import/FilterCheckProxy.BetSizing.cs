using System.Collections.Generic;
using System.Linq;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
	public partial class FilterCheckProxy
	{
		/// <summary>
		/// The filter's bet sizes the hited action had the opportunity of, each a case when the
		/// filter's case was made in that size; none without a hited action or when bet-sizing
		/// statistics are turned off.
		/// </summary>
		private List<BetSizingCheckData> GetBetSizingData(Hand hand, PlayerInHand player, ActionInHand hitedAction, bool isCase)
		{
			if (hitedAction == null || ConfigBetSizing.I.DoNotCalculateBetSizingStats)
				return new List<BetSizingCheckData>();

			return Filter.GetBetSizingOptions()
				.Select(x => new BetSizingCheckData
				{
					Id = x.IdShort,
					BetSizingOption = x,
					Case = isCase && BetSizingHelper.ActionHitCase(hitedAction, x, player),
					Opp = BetSizingHelper.ActionHitOpp(hitedAction, x, player, hand)
				})
				.Where(x => x.Opp)
				.ToList();
		}
	}
}
