/*
 * Builds a compact postflop diagram for one filter and the hover popups behind it. The constructor
 * fetches a data proxy for the configured filter, or for the range research custom filter when the
 * id does not resolve. Only hands that pass the hero-vs-hero, bet sizing and board group checks
 * are kept, and each filter group with hits becomes a render cell. GetRootView then returns one of
 * two things. Normally it is the drawn diagram inside a rounded clipping border, whose cells open
 * a large diagram popup on hover. When restrictions apply it is a text line of group abbreviations
 * and a hand count, which open hand list popups. Popup handlers fetch the proxy again on each
 * hover instead of reusing the stored cells.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.Controls.AttachedEvents;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;
using MaterialDalronexDesign;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace ZenreVex.DataView
{
    public class PostflopDiagramViewLogical : FrameworkElementLogical
    {
        public const double MinWidthPerCell = 25;
        public const double MinHeightPerCell = 15;

        /// <summary>
        /// Copied onto the rendered view in GetRootView; a horizontal diagram whose MinHeight is
        /// near zero gets a fixed height instead.
        /// </summary>
        public double MinWidth;
        public double MinHeight;

        /// <summary>
        /// One entry per filter group with at least one hit, in proxy order; the list itself is
        /// also handed to each cell's constructor.
        /// </summary>
        public List<PostflopDiagramCellRenderData> Cells;

        /// <summary>
        /// Taken from the content's personal options when it has them, else from the global config;
        /// WeakHandsPercent is only recomputed while this is true, so it keeps its old value
        /// otherwise.
        /// </summary>
        public bool ShowWeakHandsPercent;
        public int WeakHandsPercent;

        /// <summary>
        /// Static, so every instance shares the same brush cache.
        /// </summary>
        public static BrushCache PostflopDigramBrushCache = new BrushCache();
        private readonly PostflopDiagramCellContent pdContent;
        private readonly StatisticsViewData statViewData;

        private readonly StatisticsViewContext context;

        private readonly bool onlyHeroVsHero;
        private readonly int betsizingId;
        private readonly int boardGroupId;
        /// <summary>
        /// Passed as the last argument of the proxy lookup in GetPostflopDiagramDataProxy.
        /// </summary>
        private readonly bool ofSamePlayer;
        private readonly Brush brush;

        /// <summary>
        /// onlyHeroVsHero, betsizingId and boardGroupId (0 for all) pick the hands shown.
        /// </summary>
        public PostflopDiagramViewLogical(PostflopDiagramCellContent pdContent, StatisticsViewData statViewData, StatisticsViewContext context, bool onlyHeroVsHero, int betsizingId, int boardGroupId)
        {
            this.pdContent = pdContent;
            this.statViewData = statViewData;
            this.context = context;
            this.onlyHeroVsHero = onlyHeroVsHero;
            this.betsizingId = betsizingId;
            this.boardGroupId = boardGroupId;
            // Hands that faced a raise or bet afterwards are left out as the settings say for range
            // research or for HUD and popups, never from hero's own statistics.
            ofSamePlayer = (context.IsRangeResearchReport ? ConfigPostflopDiagram.I.ExcludeIfFacedRaiseOrBetInRangeResearch : ConfigPostflopDiagram.I.ExcludeIfFacedRaiseOrBetInHudPopups) && !context.IsHerosStatistics;
            // Grey brush for the " / " separators in the restricted text line.
            brush = "#7f7f7f".ToBrush();
            Cells = new List<PostflopDiagramCellRenderData>();
            // Cells are filled here so GetRootView can use them right after construction.
            UpdateCells();
        }

        private void UpdateInternalState()
        {
            // UpdateCells only appends, so without clearing, cells from the previous data would
            // stay and be duplicated.
            Cells.Clear();
            UpdateCells();
            RequiresUpdate = true;
        }

        private void UpdateCells()
        {
            PostflopDiagramDataProxy pdDataProxy = GetPostflopDiagramDataProxy(pdContent.FilterId);
            // With no proxy or no hands, Cells stays empty and the weak percent keeps its last
            // value; GetRootView then collapses the border.
            if (pdDataProxy == null || pdDataProxy.TotalHands == 0)
                return;

            foreach (PostflopDiagramCellDataProxy cellDataProxy in pdDataProxy.ListCellDataProxies.Where(x => x.HitedHandsCount > 0))
            {
                Cells.Add(new PostflopDiagramCellRenderData(pdContent, cellDataProxy, pdDataProxy, Cells));
            }

            ShowWeakHandsPercent = pdContent.IsOptionsPersonal() ? pdContent.ShowWeakHandsPercent : ConfigPostflopDiagram.I.ShowWeakHandsPercent;
            if (ShowWeakHandsPercent)
            {
                // Weak groups' hits over all hands, rounded. Example: 37 weak hits of 150 gives
                // 24.67, which rounds to 25. TotalHands is non-zero here because of the early
                // return above.
                WeakHandsPercent = (int) Math.Round(pdDataProxy.ListCellDataProxies.Where(x => x.FilterGroup.IsWeak).Sum(x => x.HitedHandsCount) * 100d / pdDataProxy.TotalHands);
            }
        }

        private PostflopDiagramDataProxy GetPostflopDiagramDataProxy(int filterId)
        {
            // An id that does not resolve to a Filter falls back to the range research custom
            // filter; if both are null there is no proxy.
            Filter filter = filterId.GetEntity<Filter>() ?? context.RangeResearchReportCustomFilter;
            if (filter == null)
                return null;

            // The third argument is true outside range research reports; a null StatData also
            // yields null.
            return statViewData.StatData?.GetPostlopDiagramDataProxy(filter, FilterCellHandData, !context.IsRangeResearchReport, ofSamePlayer);
        }

        /// <summary>
        /// Each check can reject a hand. A bet sizing or board group id of 0 means any. Example:
        /// with betsizingId 3, a hand with sizing 2 is dropped before its board group is looked at.
        /// </summary>
        private bool FilterCellHandData(PostflopCellHandData handData)
        {
            if (onlyHeroVsHero && !handData.VsHero)
                return false;

            if (betsizingId != 0 && handData.BetSizingId != betsizingId)
                return false;

            if (boardGroupId == 0)
                return true;

            return handData.BoardGroupId == boardGroupId;
        }

        public override FrameworkElement UpdateRootView(FrameworkElement rootView)
        {
            return GetRootView();
        }

        public override FrameworkElement GetRootView()
        {
            // Under restrictions the text label replaces the diagram, built from the same Cells.
            if (context.IsRestrictionsApplied)
            {
                return GetDummyLabel();
            }

            PostflopDiagramViewRendered postflopDiagramView = SetProperties(new PostflopDiagramViewRendered(this, PostflopDigramBrushCache));
            postflopDiagramView.MinHeight = MinHeight;
            postflopDiagramView.MinWidth = MinWidth;
            // Only a horizontal diagram without a minimum height is pinned to 16; a vertical one
            // keeps its natural height.
            if (!pdContent.IsVertical && MinHeight.IsAlmostZero())
            {
                postflopDiagramView.Height = 16;
            }

            ClippingBorder border = new ClippingBorder();
            border.CornerRadius = new CornerRadius(3);
            border.Child = postflopDiagramView;

            // The view is still built and its handlers attached; only the border is hidden when no
            // cell holds hands.
            if (Cells.Count == 0 || !Cells.Any(x => x.HandsCount > 0))
                border.Visibility = Visibility.Collapsed;

            postflopDiagramView.SetEnabled(true);
            // Hovering a drawn cell calls ShowPopup with that cell as the drawn element.
            DrawnElementMouseEvents.AddMouseHoverDrawnElementHandler(postflopDiagramView, ShowPopup);
            postflopDiagramView.MouseLeave += PopupTreeHelper.OnMousLeaveRootElement;

            return border;
        }

        private FrameworkElement GetDummyLabel()
        {
            TextBlock textBlock = new TextBlock
            {
                FontSize = 12,
                Foreground = ConfigPostflopDiagram.RestrictedDiagramTextForegound,
                TextWrapping = TextWrapping.Wrap,
                VerticalAlignment = VerticalAlignment.Center
            };

            // Abbreviations are joined by " / " and each run carries its filter group id in Tag,
            // which the hover handler reads back.
            for (int i = 0; i < Cells.Count; i++)
            {
                PostflopDiagramCellRenderData cell = Cells[i];
                if (i != 0) textBlock.Inlines.Add(new Run(" / ") { Foreground = brush });
                Run run = new Run(cell.FilterGroup.Abbreviation) { Tag = cell.FilterGroupId};
                run.SetEnable(true);
                run.AddMouseHoverHandler(OnDummyFilterGroupMouseHover);
                run.SetDelayMs(ConfigStatsPopupGeneral.HoverDelay(context.IsHud));
                // Leaving a run removes its bold and passes the event to the popup tree helper.
                run.MouseLeave += delegate(object s, MouseEventArgs args) { run.FontWeight = FontWeights.Normal; PopupTreeHelper.OnMousLeaveRootElement(s, args); };
                textBlock.Inlines.Add(run);
            }

            // The total count run is tagged 0, which OnDummyFilterGroupMouseHover reads as all
            // hands; it is added only when some cell has hands.
            int count = Cells.Sum(x => x.HandsCount);
            if (count > 0)
            {
                Run run = new Run(string.Format(" ({0})", count));
                run.Tag = 0;
                run.SetEnable(true);
                run.AddMouseHoverHandler(OnDummyFilterGroupMouseHover);
                run.SetDelayMs(ConfigStatsPopupGeneral.HoverDelay(context.IsHud));
                run.MouseLeave += delegate(object s, MouseEventArgs args) { run.FontWeight = FontWeights.Normal; PopupTreeHelper.OnMousLeaveRootElement(s, args); };
                textBlock.Inlines.Add(run);
            }
            // Leaving the whole text block resets bold on every run, not only the last hovered
            // one.
            textBlock.MouseLeave += delegate { textBlock.Inlines.OfType<Run>().ForEach(x => x.FontWeight = FontWeights.Normal); };

            return textBlock;
        }

        /// <summary>
        /// The hovered run turns bold, and existing child popups of its window are closed before a
        /// new one opens. A Tag of 0 lists every hand; any other id lists only that group's hands.
        /// Both lists use a freshly fetched proxy.
        /// </summary>
        private void OnDummyFilterGroupMouseHover(object sender, RoutedEventArgs e)
        {
            Run run = (Run) sender;
            run.FontWeight = FontWeights.Bold;

            PopupTreeHelper.CloseAllChildPopupsOfParentWindow(run);

            int filterGroupId = (int) run.Tag;

            PopupWindow popup = SetPopupWindowProperties(filterGroupId == 0
                ? PopupWindow.CreateHandsListPopup(HandListView.Create(GetAllHandsIds(GetPostflopDiagramDataProxy(pdContent.FilterId)).ToList()).RestrictHeight())
                : PopupWindow.CreateHandsListPopup(HandListView.Create(GetHandsIdsForFilterGroup(GetPostflopDiagramDataProxy(pdContent.FilterId), filterGroupId).ToList()).RestrictHeight()));
            {
                // The title may be null if the group id no longer resolves to a FilterGroup.
                popup.Title = filterGroupId == 0 ? "all hands" : filterGroupId.GetEntity<FilterGroup>()?.Abbreviation;
                // The popup is linked to the run and, when one is found, to the parent window so
                // the popup tree can find and close it later.
                PopupTreeHelper.SetGuid(run, popup);
                PopupTreeHelper.SetParentElement(popup, run);
                PopupTreeHelper.SetChildPopupWindow(run, popup);

                Window parent = run.FindParentWindow();
                if (parent != null) PopupTreeHelper.SetChildPopupWindow(parent, popup);
                popup.Show();
            }

            // The restricted variant of the delayed mouse-leave handler is used here, unlike
            // ShowPopup.
            MouseLeaveDelayed.AddMouseLeaveDelayedHandler(popup, (s, args) => PreflopDiagramViewLogical.OnPopupWindowMouseLeaveRestricted(s, null));
        }

        /// <summary>
        /// Nothing opens in a HUD when HUD popups are disabled. Otherwise the hovered drawn element
        /// is cast to its cell, and a large diagram opens with the hands of that cell's filter
        /// group.
        /// </summary>
        private void ShowPopup(object sender, DrawnElementEventArgs e)
        {
            UIElement element = (UIElement) sender;
            if (context.IsHud && ConfigHudGeneral.I.DisablePopups)
                return;

            PostflopDiagramCellRenderData pdCell = e.DrawnElement.Cast<PostflopDiagramCellRenderData>();

            PostflopDiagramDataProxy dataProxy = GetPostflopDiagramDataProxy(pdContent.FilterId);
            PopupTreeHelper.CloseAllChildPopupsOfParentWindow(element);

            PopupWindow popup = SetPopupWindowProperties(new PopupWindow(5, 5)
            {
                EnableRootScrollViewer = false,
                Content = new PostflopDiagramLargeView(dataProxy, new SingleFocusedPlayerProvider(statViewData.Player), context.NoteGroups, context, pdContent.FilterId, GetHandsForFilterGroup(dataProxy, pdCell.FilterGroupId))
            });
            PopupTreeHelper.SetGuid(element, popup);
            PopupTreeHelper.SetParentElement(popup, element);
            PopupTreeHelper.SetChildPopupWindow(element, popup);
            // The drawn cell, not only the element, is recorded as the popup's parent.
            PopupTreeHelper.SetParentDrawnElement(popup, e.DrawnElement);

            Window parent = element.FindParentWindow();
            if (parent != null) PopupTreeHelper.SetChildPopupWindow(parent, popup);
            popup.Show();

            MouseLeaveDelayed.AddMouseLeaveDelayedHandler(popup, (s, args) => PreflopDiagramViewLogical.OnPopupWidnowMouseLeave(s, null));
        }

        private PopupWindow SetPopupWindowProperties(PopupWindow popup)
        {
            // Shared popup behaviour: height fits the working area, dragging and right-click pin
            // it, and a left click closes it.
            popup.ReduceHeightToFitWorkingArea().ToMoveWindowByLeftMouse(true).ToPinOnRightClick(true).ToPinOnMoved(true).ToCloseOnLeftClick(true, null);
            return popup;
        }

        private IEnumerable<HandViewProps> GetHandsForFilterGroup(PostflopDiagramDataProxy dataProxy, int filterGroupId)
        {
            // In hero statistics mode each hand is labelled with its configured hero's nickname;
            // otherwise every hand uses this view's player nickname.
            return dataProxy.GetHandsForGroup(filterGroupId).Select(x => HandViewProps.Create(x.Hand).Player(context.IsHerosStatisticsMode ? x.Hand.HeroPlayerByConfig?.Nickname : statViewData.Nickname).Group(x.Group).NoteGroups(context.NoteGroups).Build());
        }

        private IEnumerable<HandIdViewProps> GetHandsIdsForFilterGroup(PostflopDiagramDataProxy dataProxy, int filterGroupId)
        {
            // Id-based props carry no player in hero statistics mode. They carry the filter and
            // custom filter so the hand list can detect the player in range research reports.
            return dataProxy.GetHandsIdsForGroup(filterGroupId).Select(x => HandIdViewProps.Create(x.HandId).Player(context.IsHerosStatisticsMode ? null : statViewData.Nickname).DetectPlayerBasedOnFilter(context.IsRangeResearchReport).Filter(pdContent.FilterId).CustomFilter(context.RangeResearchReportCustomFilter).Group(x.Group).NoteGroups(context.NoteGroups).Build());
        }

        private IEnumerable<HandViewProps> GetAllHands(PostflopDiagramDataProxy dataProxy)
        {
            return dataProxy.GetAllHandsGrouped().Select(x => HandViewProps.Create(x.Hand).Player(context.IsHerosStatisticsMode ? x.Hand.HeroPlayerByConfig?.Nickname : statViewData.Nickname).Group(x.Group).NoteGroups(context.NoteGroups).Build());
        }

        private IEnumerable<HandIdViewProps> GetAllHandsIds(PostflopDiagramDataProxy dataProxy)
        {
            return dataProxy.GetAllHandsIdsGrouped().Select(x => HandIdViewProps.Create(x.HandId).Player(context.IsHerosStatisticsMode ? null : statViewData.Nickname).DetectPlayerBasedOnFilter(context.IsRangeResearchReport).Filter(pdContent.FilterId).CustomFilter(context.RangeResearchReportCustomFilter).Group(x.Group).NoteGroups(context.NoteGroups).Build());
        }

        public override string ToString()
        {
            Filter filter = pdContent.FilterId.GetEntity<Filter>();
            // Filter name, or "null", followed by each cell's Percents followed by a space, with
            // the final character cut. Example: cells 10 and 20 under filter X give "PD[X][10
            // 20]".
            return $"PD[{filter?.Name ?? "null"}][{Cells.AggregateToStr(x => x.Percents + " ").CutLastChar()}]";
        }
    }
}
