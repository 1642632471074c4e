using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Diagrams popped up from a stat value when the mouse rests on it, in the popup tree of the
    /// view holding the value.
    /// </summary>
    public static class DiagramOnHoverExtensions
    {
        /// <summary>
        /// The preflop diagram of the options' filter, at the largest size when the options set
        /// none; onlyVsHero and betSizingId (0 for all) pick its hands as PreflopDiagramViewLogical
        /// does.
        /// </summary>
        public static T WithPreflopDiagramOnHover<T>(this T el, PreflopDiagramOptions options, StatisticsViewData data, StatisticsViewContext context, bool onlyVsHero, int betSizingId) where T : UIElement
        {
            if (options.SizeId == 0)
                options = new PreflopDiagramOptions(options.FilterId) { SizeId = PreflopDiagramAllowedSizes.GetMaxSize().Id };

            new PopupTreeController(el,
                () => PopupWindow.Create(new PreflopDiagramViewLogical(options, data, context, onlyVsHero, betSizingId).GetRootView().PackIntoClippingBorder(3)).ReduceHeightToFitWorkingArea().ToPinOnRightClick().ToPinOnMoved(),
                ConfigStatsPopupGeneral.HoverDelay(context.IsHud));
            return el;
        }

        /// <summary>
        /// The large postflop diagram of the data, listing all its hands; nothing without data.
        /// filterId names the filter in the popup (0 for none).
        /// </summary>
        public static T WithPostflopDigramOnHover<T>(this T el, PostflopDiagramDataProxy dataProxy, StatisticsViewContext context, IFocusedPlayerProvider focusedPlayerProvider, IEnumerable<NoteGroup> noteGroups, int filterId) where T : UIElement
        {
            if (dataProxy == null)
                return el;

            new PopupTreeController(el,
                () => new PopupWindow(5, 5)
                {
                    EnableRootScrollViewer = false,
                    Content = new PostflopDiagramLargeView(dataProxy, focusedPlayerProvider, noteGroups, context, filterId, dataProxy.GetAllHandsGrouped().Select(x => HandViewProps.Create(x.Hand)
                        .Player(context.IsHerosStatisticsMode ? x.Hand.HeroPlayerByConfig?.Nickname : focusedPlayerProvider.GetPlayerInFocus(x.Hand))
                        .Group(x.Group)
                        .NoteGroups(noteGroups)
                        .Build()))
                }.ReduceHeightToFitWorkingArea().ToPinOnRightClick().ToPinOnMoved(),
                ConfigStatsPopupGeneral.HoverDelay(context.IsHud));
            return el;
        }
    }
}
