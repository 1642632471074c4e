/*
 * Builds the preflop hand diagram used in HUD popups, stat popups and range research reports. The
 * constructor asks the stat data of the configured filter for a data proxy of call and raise
 * hands, keyed by cell number. It turns that proxy into a list of render cells, each holding its
 * hand ids and an average weight. GetRootView then either draws those cells on a sized, optionally
 * rounded grid with hover popups and a copy menu, or, when restrictions apply, lists range groups
 * as hoverable text built in the same pass. The static mouse-leave handlers decide which popups in
 * the PopupTreeHelper tree to close once the pointer leaves a hand-list popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Common;
using Common.Helpers;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Common.Controls.AttachedEvents;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ZenreVex.DataView.Services;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.Poker.Entities;
using MaterialDalronexDesign;
using DoubleExtensions = Common.DoubleExtensions;

namespace ZenreVex.DataView
{
	/// <summary>
	/// Grid view logic for one preflop diagram. Cells and PreflopRangeGroupDatas are filled
	/// together by UpdateCellsInternal and then read by both views, the hover handlers and the
	/// clipboard exports.
	/// </summary>
	public class PreflopDiagramViewLogical : GridLogical
	{
		/// <summary>
		/// FilterId selects the stat data, the filter and the hand-list filter; SizeId selects the
		/// diagram size and the background brush.
		/// </summary>
		private readonly PreflopDiagramOptions preflopDiagramOptions;

		private readonly StatisticsViewData statisticsViewData;

		private readonly StatisticsViewContext mainStatisticsViewContext;

		private readonly bool isHud;

		/// <summary>
		/// Passed to the data proxy as is; 0 keeps all bet sizings.
		/// </summary>
		private readonly int popupWindowPopupDepth;

		/// <summary>
		/// Not readonly: when the caller passes null, UpdateCellsInternal fills it from the filter.
		/// True shows raise hands only, false shows call hands only, and null merges both sides.
		/// </summary>
		private bool? isLastPlayersActionRaise;

		private readonly PreflopRangeHoldem preflopRange;

		/// <summary>
		/// Supplies the edge length, corner radius, card-marker flag and the id used for the
		/// foreground brush.
		/// </summary>
		private PreflopDiagramSize preflopDiagramSize;

		/// <summary>
		/// One entry per cell number that has data on the chosen side(s). Renderer, exports and the
		/// "Total" hover all read this list.
		/// </summary>
		private List<PreflopDiagramCellRenderData> Cells;

		/// <summary>
		/// Static, so every diagram instance shares one cache; it is handed to the renderer in
		/// GetRootView.
		/// </summary>
		public static BrushCache PreflopDiagramBrushCache = new BrushCache();

		/// <summary>
		/// Only filled when IsRestrictionsApplied; keyed by the first configured group that hits a
		/// cell, so each group appears once.
		/// </summary>
		public Dictionary<PreflopRangeGroup, PreflopRangeGroupData> PreflopRangeGroupDatas;

		/// <summary>
		/// Grey used for the label parts of the restricted view, leaving the hand count in the
		/// default colour.
		/// </summary>
		private static readonly Brush LivelyPopupCardForeground = "#7f7f7f".ToBrush();

		/// <summary>
		/// isHud: only the hands played against hero; popupWindowPopupDepth: only the hands of
		/// this bet sizing id (0 for all); isLastPlayersActionRaise: the side shown, or null to
		/// take it from the filter; preflopRange: only the hands of this range.
		/// </summary>
		public PreflopDiagramViewLogical(PreflopDiagramOptions preflopDiagramOptions, StatisticsViewData statisticsViewData, StatisticsViewContext mainStatisticsViewContext, bool isHud = false, int popupWindowPopupDepth = 0, bool? isLastPlayersActionRaise = null, PreflopRangeHoldem preflopRange = null)
		{
			this.preflopDiagramOptions = preflopDiagramOptions;
			this.statisticsViewData = statisticsViewData;
			this.mainStatisticsViewContext = mainStatisticsViewContext;
			this.isHud = isHud;
			this.popupWindowPopupDepth = popupWindowPopupDepth;
			this.isLastPlayersActionRaise = isLastPlayersActionRaise;
			this.preflopRange = preflopRange;
			// Size is resolved once here; AddChild, GetChildrenViews and RemoveChild depend on its
			// CornerRadius staying the same as when the view was built.
			this.preflopDiagramSize = PreflopDiagramAllowedSizes.GetPreflopDiagramSize(preflopDiagramOptions.SizeId);
			this.Cells = new List<PreflopDiagramCellRenderData>();
			this.PreflopRangeGroupDatas = new Dictionary<PreflopRangeGroup, PreflopRangeGroupData>();
			// Cells are built at construction, so the view is ready before GetRootView; missing
			// data or filter leaves Cells empty.
			UpdateCellsInternal();
		}

		private void UpdateCells()
		{
      int? lastHandId = this.statisticsViewData.GameTypeStatData?.GetStatData(this.preflopDiagramOptions.FilterId)?.PreflopDiagramData?.PreflopCellDatas?.LastOrDefault().HandId;
      // Rebuilds only when the newest hand id is not yet placed in any cell; a zero id or a
      // missing chain of stat data leaves the cells untouched.
      if (lastHandId.HasValue && lastHandId.Value != 0 && !Cells.Any((PreflopDiagramCellRenderData _) => _.CallHands.Contains(lastHandId.Value) || _.RaiseHands.Contains(lastHandId.Value)))
      {
        // Cells is emptied first because UpdateCellsInternal only appends to it.
        RequiresUpdate = true;
        Cells.Clear();
        UpdateCellsInternal();
      }
		}

		private void UpdateCellsInternal()
		{
			// Arguments in order: the HUD flag, the bet sizing id, a flag true outside range
			// research, the optional range, an exclude flag taken from the research or HUD-popup
			// setting and forced off for hero statistics, and again the non-research flag. Any
			// missing link in the chain yields null.
			PreflopDiagramDataProxy preflopDiagramDataProxy = this.statisticsViewData.GameTypeStatData?.GetStatData(this.preflopDiagramOptions.FilterId)?.GetPreflopDiagramData()?.GetDataProxy(this.isHud, this.popupWindowPopupDepth, !this.mainStatisticsViewContext.IsRangeResearchReport, this.preflopRange?.Range, (this.mainStatisticsViewContext.IsRangeResearchReport ? ConfigPreflopDiagram.I.ExcludeIfFacedRaiseOrBetInRangeResearch : ConfigPreflopDiagram.I.ExcludeIfFacedRaiseOrBetInHudPopups) && !this.mainStatisticsViewContext.IsHerosStatistics, !this.mainStatisticsViewContext.IsRangeResearchReport);
      if (preflopDiagramDataProxy == null)
      {
        return;
      }
      // Falls back to the custom filter only for a custom-filter range research report; with
      // neither, nothing is built.
      Filter filter = MultyEntityExtensions.GetEntity<Filter>(this.preflopDiagramOptions.FilterId) ?? ((this.mainStatisticsViewContext.IsRangeResearchReport && this.mainStatisticsViewContext.RangeReseachReport.IsCustomFilterReport) ? this.mainStatisticsViewContext.RangeReseachReport.CustomFilter : null);
      if (filter == null)
      {
        return;
      }
      // Decided before the side is resolved, so weighted mode ignores whether the filter ends on a
      // raise.
      bool showWeightedHands = this.ShowWeightedRangeHands(this.mainStatisticsViewContext, this.preflopDiagramOptions, filter);
      if (!this.isLastPlayersActionRaise.HasValue)
      {
        // Only runs when the caller gave no side, so an explicit constructor value always wins
        // over the filter.
        this.isLastPlayersActionRaise = filter.IsLastPlayersActionRaise();
      }
      // Weighted mode keeps both sides in every cell, each with its own average weight across all
      // cells of that side.
      if (showWeightedHands)
      {
        double callAverageWeight = this.CalculateCellsAverageWeight(preflopDiagramDataProxy.CallHands);
        double raiseAverageWeight = this.CalculateCellsAverageWeight(preflopDiagramDataProxy.RaiseHands);
        // Union of both key sets, so a cell with only call hands or only raise hands still gets
        // one entry.
        foreach (byte cellNmb in preflopDiagramDataProxy.CallHands.Select(x => x.Key).Union(preflopDiagramDataProxy.RaiseHands.Select(x => x.Key)).Distinct())
        {
          List<int> raiseHands = preflopDiagramDataProxy.GetHands(isCallHand: false, cellNmb);
          List<int> callHands = preflopDiagramDataProxy.GetHands(isCallHand: true, cellNmb);
          Cells.Add(new PreflopDiagramCellRenderData(cellNmb, raiseHands, callHands, callAverageWeight, raiseAverageWeight, this.isLastPlayersActionRaise, this.statisticsViewData.Player, true, this.preflopDiagramSize, null));
          // Render cells are always added; group data is collected only when restrictions apply.
          if (!this.mainStatisticsViewContext.IsRestrictionsApplied)
          {
            continue;
          }
          // Groups take only the shown side; with no side known, both are merged. Raise [1,2] and
          // call [2,3] give [1,2,3], since Union drops the repeated id.
          List<int> groupedHands = this.isLastPlayersActionRaise.HasValue ? (this.isLastPlayersActionRaise.Value ? raiseHands : callHands) : raiseHands.Union(callHands).ToList();
          // An empty side adds nothing, so the restricted list never shows a group with no hands.
          if (groupedHands.Count <= 0)
          {
            continue;
          }
          GetPreflopRangeGroupData(cellNmb).AddPreflopHand(cellNmb, groupedHands);
        }
      }
      else if (!this.isLastPlayersActionRaise.HasValue)
      {
        // Merged mode: one series per cell, passed in the raise-hands slot with an empty call list
        // and the blended weight in the raise-weight slot.
        double callAverageWeight = this.CalculateCellsAverageWeight(preflopDiagramDataProxy.CallHands);
        double raiseAverageWeight = this.CalculateCellsAverageWeight(preflopDiagramDataProxy.RaiseHands);
        // With no action known, call and raise hands are merged into one series, so their two
        // per-cell averages are blended by cell count: 10 call cells at 0.2 and 30 raise cells at
        // 0.6 give (10*0.2 + 30*0.6) / 40 = 0.5; an empty side, whose average is NaN, is left out.
        double averageWeight = ((preflopDiagramDataProxy.CallHands.Count == 0 ? 0.0 : preflopDiagramDataProxy.CallHands.Count * callAverageWeight) + (preflopDiagramDataProxy.RaiseHands.Count == 0 ? 0.0 : raiseAverageWeight * preflopDiagramDataProxy.RaiseHands.Count)) / (preflopDiagramDataProxy.CallHands.Count + preflopDiagramDataProxy.RaiseHands.Count);
        foreach (byte cellNmb in preflopDiagramDataProxy.CallHands.Select(x => x.Key).Union(preflopDiagramDataProxy.RaiseHands.Select(x => x.Key)).Distinct())
        {
          List<int> callHands = preflopDiagramDataProxy.GetHands(isCallHand: true, cellNmb);
          List<int> raiseHands = preflopDiagramDataProxy.GetHands(isCallHand: false, cellNmb);
          // A hand id present on both sides of one cell is kept once.
          List<int> hands = callHands.Union(raiseHands).ToList();
          Cells.Add(new PreflopDiagramCellRenderData(cellNmb, hands, new List<int>(), 0.0, averageWeight, this.isLastPlayersActionRaise, this.statisticsViewData.Player, true, this.preflopDiagramSize, null));
          if (this.mainStatisticsViewContext.IsRestrictionsApplied && hands.Count > 0)
          {
            GetPreflopRangeGroupData(cellNmb).AddPreflopHand(cellNmb, hands);
          }
        }
      }
      else if (this.isLastPlayersActionRaise.Value)
      {
        // Raise side only: call hands are never read, and the call weight is passed as 0.
        double averageWeightedDistributionValue = this.CalculateCellsAverageWeight(preflopDiagramDataProxy.RaiseHands);
        foreach (KeyValuePair<byte, List<int>> raiseHand in preflopDiagramDataProxy.RaiseHands)
        {
          // The field is true here, so the cell is marked as a raise cell.
          Cells.Add(new PreflopDiagramCellRenderData(raiseHand.Key, raiseHand.Value, new List<int>(), 0.0, averageWeightedDistributionValue, isLastPlayersActionRaise, this.statisticsViewData.Player, false, this.preflopDiagramSize, null));
          if (this.mainStatisticsViewContext.IsRestrictionsApplied && raiseHand.Value.Count > 0)
          {
            GetPreflopRangeGroupData(raiseHand.Key).AddPreflopHand(raiseHand.Key, raiseHand.Value);
          }
        }
      }
      else
      {
        // Call side only: raise hands are never read, and the raise weight is passed as 0.
        double averageWeightedDistributionValue = this.CalculateCellsAverageWeight(preflopDiagramDataProxy.CallHands);
        foreach (KeyValuePair<byte, List<int>> callHand in preflopDiagramDataProxy.CallHands)
        {
          Cells.Add(new PreflopDiagramCellRenderData(callHand.Key, new List<int>(), callHand.Value, averageWeightedDistributionValue, 0.0, false, this.statisticsViewData.Player, false, this.preflopDiagramSize, null));
          if (this.mainStatisticsViewContext.IsRestrictionsApplied && callHand.Value.Count > 0)
          {
            GetPreflopRangeGroupData(callHand.Key).AddPreflopHand(callHand.Key, callHand.Value);
          }
        }
      }
		}

		/// <summary>
		/// Mean over cells of hand count divided by GetCellWeight(cell). Two cells, 6 hands at
		/// weight 6 and 2 hands at weight 4, give (1.0 + 0.5) / 2 = 0.75. An empty dictionary gives
		/// 0/0, which is NaN for double.
		/// </summary>
		private double CalculateCellsAverageWeight(Dictionary<byte, List<int>> hands)
		{
			return hands.Sum(x => (double)x.Value.Count / PreflopDiagramHelper.GetCellWeight(x.Key)) / hands.Count;
		}

		/// <summary>
		/// Checks run in order: a context switched off in config returns false, as do stat-info
		/// contexts with the separate setting on. Otherwise the filter's BuildSecondDiagram
		/// decides, and a null filter gives true.
		/// </summary>
		private bool ShowWeightedRangeHands(StatisticsViewContext statsViewContext, PreflopDiagramOptions preflopOptions, Filter filter)
		{
      if (!ConfigPreflopDiagram.I.DisplayAlternativeRangeInHUD && statsViewContext.IsHud)
      {
        return false;
      }
      if (!ConfigPreflopDiagram.I.DisplayAlternativeRangeInPopups && (statsViewContext.IsMainPopup || statsViewContext.IsAssignedPopup))
      {
        return false;
      }
      if (!ConfigPreflopDiagram.I.DisplayAlternativeRangeInStatInfo && (statsViewContext.IsStatsPopup || statsViewContext.IsRangeResearchSingleStatReport))
      {
        return false;
      }
      if (ConfigPreflopDiagram.I.SeparateAlternativeRangeInStatInfo && (statsViewContext.IsStatsPopup || statsViewContext.IsRangeResearchSingleStatReport))
      {
        return false;
      }
      if (filter == null)
      {
        return true;
      }
      return filter.BuildSecondDiagram;
		}

    /// <summary>
    /// The given view is ignored; a fresh view is built from the current Cells.
    /// </summary>
    public override FrameworkElement UpdateRootView(FrameworkElement rootView)
    {
      return GetRootView();
    }

    public override FrameworkElement GetRootView()
    {
      // Restricted mode shows the group text list instead of the diagram.
      if (this.mainStatisticsViewContext.IsRestrictionsApplied)
      {
        return GetRestrictedView();
      }
      SimpleGrid simpleGrid = new SimpleGrid();
      simpleGrid.Width = this.preflopDiagramSize.Edge;
      simpleGrid.Height = this.preflopDiagramSize.Edge;
      simpleGrid.Background = PreflopDiagramBrushProvider.GetBackgroundBrush(this.preflopDiagramOptions.SizeId);
      // Cell edge is the diagram edge split over the 13 card ranks; an edge of 260 gives 20 per
      // cell.
      PreflopDiagramDataRendered preflopDiagramDataRendered = new PreflopDiagramDataRendered(Cells, this.preflopDiagramSize.Edge / 13.0, PreflopDiagramBrushCache, this.preflopDiagramSize);
      // Hover is tracked per drawn cell, so moving between cells opens a new hand-list popup for
      // each.
      DrawnElementMouseEvents.SetEnabled(preflopDiagramDataRendered, true);
      DrawnElementMouseEvents.AddMouseHoverDrawnElementHandler(preflopDiagramDataRendered, CellHover);
      preflopDiagramDataRendered.MouseLeave += PopupTreeHelper.OnMousLeaveRootElement;
      simpleGrid.Children.Add(preflopDiagramDataRendered);
      // The renderer is passed in so each menu item can be enabled from its cells.
      simpleGrid.ContextMenu = GetCellContextMenu(preflopDiagramDataRendered);
      // The overlay is not hit-test visible, so clicks and hover reach the renderer beneath it.
      Rectangle rectangle = new Rectangle
      {
        Fill = PreflopDiagramBrushProvider.GetForegroundBrush(this.preflopDiagramSize.Id),
        IsHitTestVisible = false
      };
      if (this.preflopDiagramSize.ShowCardMarkers)
      {
        // With card markers the overlay reaches 10 units further up and to the left.
        rectangle.Margin = new Thickness(-10.0, -10.0, 0.0, 0.0);
      }
      simpleGrid.Children.Add(rectangle);
      // Rounded sizes wrap the grid as outer SimpleGrid, then ClippingBorder, then inner grid; the
      // child methods below walk this exact nesting.
      if (!DoubleExtensions.IsAlmostZero(this.preflopDiagramSize.CornerRadius, 1e-05))
      {
        ClippingBorder clippingBorder = new ClippingBorder();
        ((Border)clippingBorder).CornerRadius = new CornerRadius(this.preflopDiagramSize.CornerRadius);
        ((Decorator)clippingBorder).Child = simpleGrid;
        return new SimpleGrid
        {
          Children = { (UIElement)clippingBorder }
        };
      }
      RootView = simpleGrid;
      return simpleGrid;
    }

    public FrameworkElement GetRestrictedView()
    {
      TextBlock textBlock = CreateRestrictedPreflopTextblock();
      // Display order follows the configured group list, not the order in which cells added
      // groups.
      List<PreflopRangeGroupData> groupDatas = PreflopRangeGroupDatas.Values.ToList().SortBy((PreflopRangeGroupData x) => ConfigPreflopDiagram.PreflopRangeGroups.IndexOf(x.Group));
      // With no groups, an empty text block is returned.
      if (groupDatas.Count > 0)
      {
        textBlock.Inlines.Add(new Run("Total ")
        {
          Foreground = LivelyPopupCardForeground
        });
        // The sum of HandsCount over all groups.
        Run totalRun = new Run(string.Format("{0}", groupDatas.Sum((PreflopRangeGroupData x) => x.HandsCount)));
        textBlock.Inlines.Add(totalRun);
        textBlock.Inlines.Add(new Run(" hands are known:")
        {
          Foreground = LivelyPopupCardForeground
        });
        // This run has no Tag, so the hover handler treats it as "all hands" rather than one
        // group.
        MouseHovering.SetEnable(totalRun, true);
        MouseHovering.AddMouseHoverHandler(totalRun, OnMouseHoverCellRestricted);
        MouseHovering.SetDelayMs(totalRun, ConfigStatsPopupGeneral.HoverDelay(mainStatisticsViewContext.IsHud));
        // Hover makes a run bold; leaving resets it and lets the popup tree decide what to close.
        totalRun.MouseLeave += delegate(object s, MouseEventArgs e)
        {
          totalRun.FontWeight = FontWeights.Normal;
          PopupTreeHelper.OnMousLeaveRootElement(s, e);
        };
        textBlock.Inlines.Add(new LineBreak());
        for (int i = 0; i < groupDatas.Count; i++)
        {
          PreflopRangeGroupData groupData = groupDatas[i];
          Run run = new Run(groupData.Group.Name)
          {
            Tag = groupData
          };
          MouseHovering.SetEnable(run, true);
          MouseHovering.AddMouseHoverHandler(run, OnMouseHoverCellRestricted);
          MouseHovering.SetDelayMs(run, ConfigStatsPopupGeneral.HoverDelay(mainStatisticsViewContext.IsHud));
          run.MouseLeave += delegate(object s, MouseEventArgs e)
          {
            run.FontWeight = FontWeights.Normal;
            PopupTreeHelper.OnMousLeaveRootElement(s, e);
          };
          textBlock.Inlines.Add(run);
          // No line break after the last group, so the block ends on text.
          if (i != groupDatas.Count - 1)
          {
            textBlock.Inlines.Add(new LineBreak());
          }
        }
        // Leaving the whole block also resets every run, covering runs left bold when a leave
        // event was missed.
        textBlock.MouseLeave += delegate
        {
          textBlock.Inlines.OfType<Run>().ForEach((Run x) => x.FontWeight = FontWeights.Normal);
        };
      }
      // The text block is returned inside a wrap panel.
      return textBlock.PackedIntoWrapPanel();
    }

    /// <summary>
    /// Rounded views add into the inner grid inside the border; otherwise into the root grid
    /// directly.
    /// </summary>
    public override void AddChild(FrameworkElement rootView, FrameworkElement child)
    {
      if (!DoubleExtensions.IsAlmostZero(this.preflopDiagramSize.CornerRadius, 1e-05))
      {
        ObjectExtentions.Cast<SimpleGrid>(ObjectExtentions.Cast<Border>(ObjectExtentions.Cast<SimpleGrid>(rootView).Children[0]).Child).Children.Add(child);
        return;
      }
      ObjectExtentions.Cast<SimpleGrid>(rootView).Children.Add(child);
    }

    /// <summary>
    /// Yields one element, the first child of the inner grid, which is the renderer since it is
    /// added before the overlay.
    /// </summary>
    public override IEnumerable<FrameworkElement> GetChildrenViews(FrameworkElement rootView)
    {
      if (!DoubleExtensions.IsAlmostZero(this.preflopDiagramSize.CornerRadius, 1e-05))
      {
        yield return ObjectExtentions.Cast<FrameworkElement>(ObjectExtentions.Cast<SimpleGrid>(ObjectExtentions.Cast<Border>(ObjectExtentions.Cast<SimpleGrid>(rootView).Children[0]).Child).Children[0]);
      }
      else
      {
        yield return ObjectExtentions.Cast<FrameworkElement>(ObjectExtentions.Cast<SimpleGrid>(rootView).Children[0]);
      }
    }

    /// <summary>
    /// Same nesting as AddChild.
    /// </summary>
    public override void RemoveChild(FrameworkElement rootView, FrameworkElement child)
    {
      if (!DoubleExtensions.IsAlmostZero(this.preflopDiagramSize.CornerRadius, 1e-05))
      {
        ObjectExtentions.Cast<SimpleGrid>(ObjectExtentions.Cast<Border>(ObjectExtentions.Cast<SimpleGrid>(rootView).Children[0]).Child).Children.Remove(child);
        return;
      }
      ObjectExtentions.Cast<SimpleGrid>(rootView).Children.Remove(child);
    }

    private void CellHover(object sender, DrawnElementEventArgs args)
    {
      // Sender is the renderer element; args name the hovered drawn cell.
      UIElement element = (UIElement)sender;
      // HUD diagrams open no popup when HUD popups are disabled.
      if (mainStatisticsViewContext.IsHud && ConfigHudGeneral.I.DisablePopups)
      {
        return;
      }
      PreflopDiagramCellDrawnElement cellDrawnData = (PreflopDiagramCellDrawnElement)args.DrawnElement;
      // Other popups of this window are closed first, so only one hand-list popup stays open per
      // hover.
      PopupTreeHelper.CloseAllChildPopupsOfParentWindow(element);
      // Player is the hero in hero-statistics mode, otherwise the viewed nickname. The cell's
      // IsRaiseCell maps to Raise, Call or no action for the filter detection.
      PopupWindow popupWindow = CreateHandsListPopup(PopupWindow.CreateHandsListPopup(HandListView.Create(HandIdViewProps.FromHandIds(cellDrawnData.HandsIds, (HandIdViewPropsBuilder builder) => builder
        .Player(mainStatisticsViewContext.IsHerosStatisticsMode ? mainStatisticsViewContext.HeroPlayer.Nickname : statisticsViewData.Nickname)
        .NoteGroups(mainStatisticsViewContext.NoteGroups)
        .DetectPlayerBasedOnFilter(mainStatisticsViewContext.IsRangeResearchReport)
        .DetectPlayerIfHeHitedFilterOpps(mainStatisticsViewContext.IsRangeResearchReport)
        .DetectedByFilterPlayerHitedAction(cellDrawnData.IsRaiseCell.HasValue ? (cellDrawnData.IsRaiseCell.Value ? ActionTypes.Raise : ActionTypes.Call) : (ActionTypes?)null)
        .DetectedByFilterPlayerPocketHandCellNmb(cellDrawnData.CellNmb)
        .Filter(preflopDiagramOptions.FilterId)
        .CustomFilter(mainStatisticsViewContext.RangeResearchReportCustomFilter))).RestrictHeight()));
      // Records guid, parent element and drawn cell so the mouse-leave handler can tell whether
      // the pointer is back on the same cell.
      PopupTreeHelper.SetGuid(element, popupWindow);
      PopupTreeHelper.SetParentElement(popupWindow, element);
      PopupTreeHelper.SetChildPopupWindow(element, popupWindow);
      PopupTreeHelper.SetParentDrawnElement(popupWindow, args.DrawnElement);
      // Also registered under the window, so CloseAllChildPopups on that window reaches this
      // popup.
      Window parentWindow = element.FindParentWindow();
      if (parentWindow != null)
      {
        PopupTreeHelper.SetChildPopupWindow(parentWindow, popupWindow);
      }
      popupWindow.Show();
      // Null event args make the handler fall back to Mouse.GetPosition.
      MouseLeaveDelayed.AddMouseLeaveDelayedHandler(popupWindow, (object s, RoutedEventArgs e) => OnPopupWidnowMouseLeave(s, null));
    }

    /// <summary>
    /// Sender is a Run from GetRestrictedView; a group run carries its PreflopRangeGroupData in
    /// Tag, while the "Total" run has none.
    /// </summary>
    public void OnMouseHoverCellRestricted(object sender, RoutedEventArgs e)
    {
      Run run = (Run)sender;
      run.FontWeight = FontWeights.Bold;
      PopupTreeHelper.CloseAllChildPopupsOfParentWindow(run);
      PreflopRangeGroupData groupData = (PreflopRangeGroupData)run.Tag;
      IEnumerable<int> handIds;
      if (groupData != null)
      {
        handIds = groupData.HandIds;
      }
      else
      {
        // Without a group: the shown side's hands from all cells, or both sides flattened when no
        // side is known.
        handIds = isLastPlayersActionRaise.HasValue
          ? (isLastPlayersActionRaise.Value ? Cells.SelectMany((PreflopDiagramCellRenderData x) => x.RaiseHands) : Cells.SelectMany((PreflopDiagramCellRenderData x) => x.CallHands))
          : Cells.Select((PreflopDiagramCellRenderData x) => x.RaiseHands).NotNull().Union(Cells.Select((PreflopDiagramCellRenderData x) => x.CallHands).NotNull()).SelectMany((List<int> x) => x);
      }
      // The popup lists at most the first 30 hands.
      handIds = handIds.Take(30);
      // Header row holds the group's intersection range text, which is null for "Total" and leaves
      // the block empty, with the hand list below.
      PopupWindow popupWindow = CreateHandsListPopup(new PopupWindow(5.0, 5.0)
      {
        Content = new Grid().AddRow(GridUnitType.Auto, 1).AddRow(GridUnitType.Star, 1)
          .Add(CreateRestrictedPreflopTextblock(groupData?.IntersectionRange?.ToRangeString()), 0, 0, 0.0, 1, 1)
          .Add(HandListView.Create(HandIdViewProps.FromHandIds(handIds, (HandIdViewPropsBuilder builder) => builder
            .Player(statisticsViewData.Player.Nickname)
            .DetectPlayerBasedOnFilter(mainStatisticsViewContext.IsRangeResearchReport)
            .DetectPlayerIfHeHitedFilterOpps(mainStatisticsViewContext.IsRangeResearchReport)
            .Filter(preflopDiagramOptions.FilterId)
            .CustomFilter(mainStatisticsViewContext.RangeResearchReportCustomFilter))).RestrictHeight(), 0, 1, 0.0, 1, 1)
          .WithMargin(0.0, 8.0, 0.0, 0.0),
        EnableRootScrollViewer = false
      });
      // Title is the group name, or "all hands" for the total run.
      popupWindow.Title = (run.Tag as PreflopRangeGroupData)?.Group.Name ?? "all hands";
      PopupTreeHelper.SetGuid(run, popupWindow);
      PopupTreeHelper.SetParentElement(popupWindow, run);
      PopupTreeHelper.SetChildPopupWindow(run, popupWindow);
      Window parentWindow = run.FindParentWindow();
      if (parentWindow != null)
      {
        PopupTreeHelper.SetChildPopupWindow(parentWindow, popupWindow);
      }
      popupWindow.Show();
      MouseLeaveDelayed.AddMouseLeaveDelayedHandler(popupWindow, (object s, RoutedEventArgs args) => OnPopupWindowMouseLeaveRestricted(s, null));
    }

      /// <summary>
      /// Nothing under the mouse closes the whole tree. Back on the parent element, it keeps the
      /// popup only if the same drawn cell is hit, else closes that window's child popups.
      /// Elsewhere it closes the child popups of that window, or the tree when there is no window.
      /// Exceptions are logged, not rethrown.
      /// </summary>
      public static void OnPopupWidnowMouseLeave(object sender, MouseEventArgs e)
      {
        try
        {
          PopupWindow popupWindow = (PopupWindow)sender;
          Guid guid = PopupTreeHelper.GetGuid(popupWindow);
          UIElement elementUnderMouse = HitTestHelper.GetElementUnderMouse();
          if (elementUnderMouse == null)
          {
            PopupTreeHelper.ClosePopupsTree(guid);
            return;
          }
          if (object.Equals(elementUnderMouse, PopupTreeHelper.GetParentElement(popupWindow)))
          {
            // Hit testing needs the element's own coordinates; null args use the live mouse
            // position.
            object hitedDrawnElement = (elementUnderMouse as IDrawnElementsHitTester)?.GetHitedDrawnElement(e != null ? e.GetPosition(elementUnderMouse) : Mouse.GetPosition(elementUnderMouse));
            if (hitedDrawnElement != null && hitedDrawnElement == (object)PopupTreeHelper.GetParentDrawnElement(popupWindow))
            {
              return;
            }
            PopupTreeHelper.CloseAllChildPopupsOfParentWindow(elementUnderMouse);
            return;
          }
          Window parentWindow = elementUnderMouse.FindParentWindow();
          if (parentWindow != null)
          {
            PopupTreeHelper.CloseAllChildPopups(parentWindow);
          }
          else
          {
            PopupTreeHelper.ClosePopupsTree(guid);
          }
        }
        catch (Exception ex)
        {
          LogSessions.Main.LogException("in OnPopupWidnowMouseLeave", ex);
        }
      }

      /// <summary>
      /// Restricted variant: uses Mouse.DirectlyOver, and returning to the parent run keeps the
      /// popup with no drawn-cell check, since runs have no drawn elements.
      /// </summary>
      public static void OnPopupWindowMouseLeaveRestricted(object sender, MouseEventArgs e)
      {
        PopupWindow popupWindow2 = (PopupWindow)sender;
        Guid guid2 = PopupTreeHelper.GetGuid(popupWindow2);
        DependencyObject element = (DependencyObject)Mouse.DirectlyOver;
        if (element == null)
        {
          PopupTreeHelper.ClosePopupsTree(guid2);
          return;
        }
        if (object.Equals(element, PopupTreeHelper.GetParentElement(popupWindow2)))
        {
          return;
        }
        Window parentWindow = element.FindParentWindow();
        if (parentWindow == null)
        {
          PopupTreeHelper.ClosePopupsTree(guid2);
          return;
        }
        PopupTreeHelper.CloseAllChildPopups(parentWindow);
      }

      /// <summary>
      /// Applies the shared popup behaviours (fit to working area, move and pin, close on left
      /// click) and returns the same instance for inline use.
      /// </summary>
      private PopupWindow CreateHandsListPopup(PopupWindow popupWindow)
      {
        popupWindow.ReduceHeightToFitWorkingArea().ToMoveWindowByLeftMouse(true).ToPinOnRightClick()
				.ToPinOnMoved(true)
				.ToCloseOnLeftClick(true, (Func<bool>)null);
        return popupWindow;
      }

      /// <summary>
      /// Null text gives an empty block, used as the total-view label and as the popup header for
      /// "Total".
      /// </summary>
      private TextBlock CreateRestrictedPreflopTextblock(string text = null)
		{
			return new TextBlock
			{
				FontSize = 14.0,
				Foreground = ConfigPostflopDiagram.RestrictedDiagramTextForegound,
				TextWrapping = TextWrapping.Wrap,
				VerticalAlignment = VerticalAlignment.Center,
				Text = text
			};
		}

		/// <summary>
		/// Creates group data on first use, so repeated cells of one group add into one entry.
		/// </summary>
		private PreflopRangeGroupData GetPreflopRangeGroupData(byte preflopHandNumber)
		{
			PreflopRangeGroup preflopRangeGroup = GetPreflopRangeGroup(preflopHandNumber);
			if (!this.PreflopRangeGroupDatas.TryGetValue(preflopRangeGroup, out var value))
			{
				this.PreflopRangeGroupDatas.Add(preflopRangeGroup, value = new PreflopRangeGroupData(preflopRangeGroup));
			}
			return value;
		}

		/// <summary>
		/// The first configured group that hits the hand wins; a cell matched by no group throws,
		/// so under restrictions the configured groups must cover every cell that has data.
		/// </summary>
		private PreflopRangeGroup GetPreflopRangeGroup(byte preflopHandNumber)
		{
			PreflopRangeGroup preflopRangeGroup = ConfigPreflopDiagram.PreflopRangeGroups.FirstOrDefault((PreflopRangeGroup x) => x.HitsHand(preflopHandNumber));
			if (preflopRangeGroup == null)
			{
				throw new InvalidOperationException($"Can't find preflop group for preflopHandNumber={preflopHandNumber}");
			}
			return preflopRangeGroup;
		}

		/// <summary>
		/// Four items, each enabled only while some renderer cell has data to export; the first and
		/// third use the SimplePostflop format, the second CardrunnersEV.
		/// </summary>
		private ContextMenu GetCellContextMenu(PreflopDiagramDataRendered diagramRendered)
		{
			return new ContextMenu
			{
				Items = 
				{
					new MenuItem
					{
						Header = Properties.MainWindow.CopyOneColorOneWeight,
						Command = new RelayCommand(() => CopyOneColorOneWeightExecute(ExportPreflopRangeFormats.SimplePostflop), () => diagramRendered.Cells.Any((PreflopDiagramCellRenderData _) => _.HasDataToExport))
					},
					new MenuItem
					{
						Header = Properties.MainWindow.CopyOneColorOneWeightCrev,
						Command = new RelayCommand(() => CopyOneColorOneWeightExecute(ExportPreflopRangeFormats.CardrunnersEV), () => diagramRendered.Cells.Any((PreflopDiagramCellRenderData _) => _.HasDataToExport))
					},
					new MenuItem
					{
						Header = Properties.MainWindow.CopyOneCellOneWeight,
						Command = new RelayCommand(() => CopyOneCellOneWeightExecute(ExportPreflopRangeFormats.SimplePostflop), () => diagramRendered.Cells.Any((PreflopDiagramCellRenderData _) => _.HasDataToExport))
					},
					new MenuItem
					{
						Header = Properties.MainWindow.CopyJustNumbers,
						Command = new RelayCommand(CopyNumbersExecute, () => diagramRendered.Cells.Any((PreflopDiagramCellRenderData _) => _.HasDataToExport))
					}
				}
			};
		}

		public void CopyNumbersExecute()
		{
			// Exports from this instance's Cells, the same list the renderer was built with.
			ClipboardHelper.Copy(PreflopDiagramExportHelper.ExportNumbers(this.Cells).ToString());
		}

		public void CopyOneCellOneWeightExecute(ExportPreflopRangeFormats format)
		{
			try
			{
				// A null result copies nothing; failures are logged and shown in an OK dialog
				// instead of being thrown.
				StringBuilder stringBuilder = PreflopDiagramExportHelper.ExportOneCellOneWeight(this.Cells, format);
				if (stringBuilder != null)
				{
					ClipboardHelper.Copy(stringBuilder.ToString());
				}
			}
			catch (Exception exception)
			{
				LogSessions.Main.LogException("in PreflopDiagramViewLogical.CopyOneCellOneWeightExecute", exception);
				Workflow.Get<IMessageDialogService>().ShowOkDialog($"Error: {exception.Message}");
			}
		}

		public void CopyOneColorOneWeightExecute(ExportPreflopRangeFormats format)
		{
			try
			{
				// Raise colouring is used when the side is raise or unknown; only an explicit call
				// side passes false.
				StringBuilder stringBuilder = PreflopDiagramExportHelper.ExportOneColorOneWeight(this.Cells, !this.isLastPlayersActionRaise.HasValue || this.isLastPlayersActionRaise.Value, format);
				if (stringBuilder != null)
				{
					ClipboardHelper.Copy(stringBuilder.ToString());
				}
			}
			catch (Exception exception)
			{
				LogSessions.Main.LogException("in PreflopDiagramViewLogical.CopyOneColorOneWeightExecute", exception);
				Workflow.Get<IMessageDialogService>().ShowOkDialog($"Error: {exception.Message}");
			}
		}
	}
}
