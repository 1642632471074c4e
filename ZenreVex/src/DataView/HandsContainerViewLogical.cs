/*
 * Builds the hand list shown for one statistic cell and keeps it up to date. GetRootView creates
 * the list once from the stat's preflop or postflop hand ids and caps its size to the cell. After
 * that, OnFilterStatDataChanged queues the newest hand id from the refreshed stat data and flags
 * RequiresUpdate. UpdateRootView then loads the queued hands, puts them at the top of the existing
 * list and empties the queue. UpdateRootView needs the view produced by GetRootView, because it
 * casts the root to HandListView and its DataContext to HandViewsLazyCollection.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ZenreVex.DataView
{
	public class HandsContainerViewLogical : FrameworkElementLogical
	{
		private readonly StatisticsViewData statisticsViewData;
		private readonly StatisticsViewContext context;
		private readonly Size cellBoundsSize;
		private readonly Filter filter;
		private readonly bool isPreflop;
		private readonly bool? isPreflopHandsOnly;
		private readonly List<int> handIdsAddOnTop = new List<int>();

		private const int MAX_ITEMS = 500;

		/// <summary>
		/// The hands of filter's stat in statisticsViewData, in a list no larger than the cell;
		/// of a preflop filter only the raise hands when isPreflopHandsOnly is true, only the call
		/// hands when it is false.
		/// </summary>
		public HandsContainerViewLogical(StatisticsViewData statisticsViewData, StatisticsViewContext context, Size cellBoundsSize, Filter filter, bool? isPreflopHandsOnly = null)
		{
			this.statisticsViewData = statisticsViewData;
			this.context = context;
			this.cellBoundsSize = cellBoundsSize;
			this.filter = filter;
			// The preflop/postflop choice is fixed here. A null filter counts as postflop, but
			// GetRootView and OnFilterStatDataChanged do nothing for it anyway.
			this.isPreflop = filter != null && filter.IsPreflopFilter();
			this.isPreflopHandsOnly = isPreflopHandsOnly;
		}

		public void OnFilterStatDataChanged()
		{
			if (filter == null)
				return;

			// Only the last entry's hand id is taken. When the list is null or empty,
			// LastOrDefault yields null and nothing is queued.
			var bestCalculation = filter.IsPreflopFilter() ?
				statisticsViewData.StatData?.PreflopDiagramData?.PreflopCellDatas?.Select(c => c.HandId.NullableValue()).LastOrDefault() :
				statisticsViewData.StatData?.PostflopDiagramData?.HandsIds?.Select(h => h.HandId.NullableValue()).LastOrDefault();

			bestCalculation.IfNotNull(x =>
			{
				// Ids pile up across calls until UpdateRootView consumes them.
				handIdsAddOnTop.Add(x);

				RequiresUpdate = true;
			});
		}

		public override FrameworkElement UpdateRootView(FrameworkElement rootView)
		{
			var handList = (HandViewsLazyCollection)((HandListView)rootView).DataContext;

			// Ids whose hand is already in the list are skipped by comparing IdInDatabase, so a
			// repeated notification does not add the same row twice.
			foreach (var hand in handIdsAddOnTop
				.Where(x => !handList.Any(y => y.Hand.IdInDatabase == x))
				.ToHandsFromDatabase(true, true))
			{
				FilterGroup filterGroup = null;

				// Only postflop hands get a filter group, taken from the last HandsIds entry for
				// that hand; preflop rows keep a null group.
				if (!filter.IsPreflopFilter())
				{
					var foundFilterGroup =
						statisticsViewData.StatData?.PostflopDiagramData.HandsIds?.Last(x => x.HandId == hand.IdInDatabase);

					filterGroup = foundFilterGroup?.FilterGroupId
						.Cast<int>().GetEntity<FilterGroup>();
				}

				// Inserting at index 0 puts each loaded hand at the top, so with two queued hands
				// the second ends up above the first.
				handList.Insert(0, new HandViewProps
				{
					Hand = hand,
					PlayerInFocus = statisticsViewData.Nickname,
					Group = filterGroup
				}.WithReplayerHandListProvider(handList));
			}

			// Clearing the queue means the next update inserts only ids queued after this one.
			handIdsAddOnTop.Clear();

			return (HandListView)rootView;
		}

		public override FrameworkElement GetRootView()
		{
			HandListView handList = null;

			if (statisticsViewData.StatData != null && filter != null)
			{
				if (isPreflop && statisticsViewData.StatData.PreflopDiagramData != null)
				{
					IEnumerable<int> handsIds = statisticsViewData.StatData?.PreflopDiagramData.GetHandsIdsAll(isPreflopHandsOnly);

					handList = HandListView.Create(HandIdViewProps.FromHandIds(handsIds, x => x
						.Player(statisticsViewData.Player.Nickname)
						.DetectPlayerBasedOnFilter(context.IsRangeResearchReport)
						.Filter(filter.Id)
						.NoteGroups(context.NoteGroups)));
				}
				else if (!isPreflop && statisticsViewData.StatData.PostflopDiagramData != null &&
						 statisticsViewData.StatData.PostflopDiagramData.HandsIds != null)
				{
					// DistinctBy keeps one row per hand id even when a hand appears in several
					// entries, and the row's group comes from the entry that is kept.
					handList = HandListView.Create(statisticsViewData.StatData.PostflopDiagramData.HandsIds
						.DistinctBy(y => y.HandId, y => y.HandId)
						.Select(y => new HandIdViewPropsBuilder(y.HandId)
							.Player(statisticsViewData.Nickname)
							.DetectPlayerBasedOnFilter(context.IsRangeResearchReport)
							.Group(y.FilterGroupId.GetFilterGroupLongId().GetEntity<FilterGroup>())
							.NoteGroups(context.NoteGroups)
							.Filter(filter.Id)
							.Build()).ToList());
				}
			}

			// When stat data, the filter or the matching diagram data is missing, an empty
			// HandListView is returned; the cell-size caps apply in every case.
			return SetProperties(handList ?? new HandListView())
				.Do(x =>
				{
					x.MaxWidth = cellBoundsSize.Width;
					x.MaxHeight = cellBoundsSize.Height;
				});
		}
	}
}
