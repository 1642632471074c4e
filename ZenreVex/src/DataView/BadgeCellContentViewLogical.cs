/*
 * Builds the view for one badge cell and keeps a visibility flag that starts from the badge
 * cache's active state for the player and game type. Activation and deactivation events for the
 * same badge, player and game type then flip that flag. Each real flip sets RequiresUpdate.
 * GetRootView then returns either the badge view or a collapsed placeholder.
 */
using System.Windows;
using Common;
using ZenreVex.Database;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
	/// <summary>
	/// Shows or hides a badge cell; hidden cells return a collapsed element instead of nothing.
	/// </summary>
	public class BadgeCellContentViewLogical : FrameworkElementLogical
	{
		private readonly BadgeCellContent badgeCellContent;
		private static readonly BadgesCache BadgesCache = Workflow.Get<BadgesCache>();

		public bool IsVisible;

		private StatisticsViewContext Context;
		private readonly StatisticsViewData statisticsViewData;

		public BadgeCellContentViewLogical(BadgeCellContent badgeCellContent, Poker.NicknameRoom player, GameTypeOption gameTypeOption, StatisticsViewContext context, StatisticsViewData statisticsViewData)
		{
			this.badgeCellContent = badgeCellContent;
			Context = context;
			this.statisticsViewData = statisticsViewData;
			IsVisible = BadgesCache.IsBadgeActive(badgeCellContent.Badge.Id, player, gameTypeOption.Id);
			// With no aggregator in the context, nothing subscribes and the cell keeps its initial
			// visibility.
			Context.BadgeActivatedEventAggregator?.Subscribe(badgeCellContent.Badge.Id, player, gameTypeOption.GameType, x => OnBadgeActivated());
			Context.BadgeDeactivatedEventAggregator?.Subscribe(badgeCellContent.Badge.Id, player, gameTypeOption.GameType, x => OnBadgeDeactivated());
		}

		public void OnBadgeDeactivated()
		{
			// RequiresUpdate is raised only when the visibility really changes, so repeated calls
			// do not rebuild the view.
			if (IsVisible)
			{
				IsVisible = false;

				RequiresUpdate = true;
			}
		}

		public void OnBadgeActivated()
		{
			if (!IsVisible)
			{
				IsVisible = true;

				RequiresUpdate = true;
			}
		}

		public override FrameworkElement GetRootView()
		{
			// The tooltip shows unless a popup with a nonzero id is assigned. For example,
			// IsPopupAssigned true with AssignedPopupId 0 still shows it.
			return IsVisible
				? SetProperties(new BadgeViewLogical(badgeCellContent.Badge)
				{
					DisplayTooltip = !badgeCellContent.IsPopupAssigned || badgeCellContent.AssignedPopupId == 0
				}.GetRootView())
				: new FrameworkElement { Visibility = Visibility.Collapsed };
		}
	}
}
