/*
 * Builds the logical view for one stat page item and, in HUD mode, makes it clickable,
 * double-clickable and draggable. The constructor picks one child view from the item's content
 * type and subscribes to the shared StatPageItemMovedInHud event. GetRootView creates the border
 * and wires its mouse input. When the user drags the border, the MovedEventArgs handler keeps it
 * inside its parent grid and publishes the move as a fraction of the table client area. Every
 * subscribed instance receives that event through the other overload and shifts its own root view
 * when it is a matching item on another HUD.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Common;
using static Common.MovingHelper;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Hud;
using ZenreVex.Hud.Helpers;
using ZenreVex.Model;
using ZenreVex.Poker;
using MaterialDalronexDesign;

namespace ZenreVex.DataView
{
    /**
       It is always BorderLogical
     */
    public class StatPageItemViewLogical : BorderLogical, IDoubleClickObserver
    {
        public readonly StatisticsViewContext Context;
        public StatPageItem StatPageItem { get; set; }
        public StatisticsViewData Data { get; set; }
        /// <summary>
        /// Compared with EqualsIgnoringIsReplayer to decide which items on other HUDs follow a move
        /// of this one.
        /// </summary>
        public HudDeltaParams HudDeltaParams { get; set; }
        public int SeatNmbInHud { get; set; }
        public NicknameRoom Player { get; set; }

        public StatPageItemViewLogical(StatPageItem statPageItem, StatisticsViewData data, StatisticsViewContext context, HudDeltaParams hudDeltaParams)
        {
            StatPageItem = statPageItem;
            Data = data;
            Context = context;
            HudDeltaParams = hudDeltaParams;
            Player = data.Player;
            // Subscribed before any view exists; events that arrive while RootView is still null
            // are ignored by the handler.
            Workflow.EventAggregator.GetEvent<StatPageItemMovedInHud>().Subscribe(OnStatPageItemMoved);

            // The item's content is its only child.
            switch (statPageItem.Content)
            {
                case StatsTable statsTable:
                    AddLogicalChild(new StatsTableViewLogical(statsTable, data, context));
                    break;
                case PreflopDiagramOptions preflopDiagramOptions:
                    AddLogicalChild(new PreflopDiagramViewLogical(preflopDiagramOptions, data, context, context.IsHud));
                    break;
                case Popup popup:
                    AddLogicalChild(new PopupViewLogical(popup, data, context));
                    break;
                case NotesContainer notesContainer:
                    AddLogicalChild(new NotesContainerViewLogical(notesContainer, data, statPageItem.Bounds.Size));
                    break;
                case HandsContainer handsContainer:
                    // The data is cloned before WithStatData so that the hands child gets the stat
                    // data for its own filter without changing the shared instance; a null
                    // GameTypeStatData gives it null stat data.
                    AddLogicalChild(new HandsContainerViewLogical(data.Clone().WithStatData(data.GameTypeStatData?.GetStatData(handsContainer.FilterId)), context, statPageItem.Bounds.Size, handsContainer.FilterId.GetFilter()));
                    break;
            }
        }

        public override FrameworkElement GetRootView()
        {
            FrameworkElement result = null;
            // The cast to Border below relies on UpdateView returning a Border for this item.
            result = UpdateView(new BorderlessEmptyBorder());
            if (Context.IsHud)
            {
                if (!Context.IsInnerPopup)
                {
                    // Inner popups are not bound, so dragging them neither moves them nor
                    // publishes a move.
                    HudMovingHelper.BindToMovingEvents(result, OnStatPageItemMoved);
                }

                result.MouseLeftButtonDown += OnMouseButton;

                var border = (Border)result;

                border.Background = "#01000000".ToBrush(); //by defaul my event handler wont work without this line
                // The light blue outline is drawn only in table stats mode, and not on anonymous
                // tables or the hero's HUD.
                if (Context.IsTableStatsMode && !Context.IsAnonimousTable && !Context.IsHudOnHero)
                {
                    border.BorderThickness = new Thickness(1);
                    border.BorderBrush = Brushes.LightBlue;
                    border.CornerRadius = new CornerRadius(2);
                }
            }

            if (!Context.IsReplayer && !Context.IsAnonimousTable)
            {
                if (Context.IsHud && !Context.IsStatisticsProhibited)
                {
                    // The double click is detected on the right button, so left clicks stay free
                    // for the popup and dragging.
                    DoubleClickHelper.SetByRightClick(result, true);
                    DoubleClickHelper.SetDoubleClickObserver(result, this);
                }
            }

            return result;
        }

        private void OnMouseButton(object sender, MouseButtonEventArgs e)
        {
            if (ConfigHudGeneral.I.DisablePopups || Context.IsStatisticsProhibited)
            {
                return;
            }

            StatisticsPopupService.ShowMainPopup(Player.Nickname, Player.Room, Data.GameTypeOption,
                  new StatisticsViewContext
                  {
                      IsRestrictionsApplied = Context.IsRestrictionsApplied,
                      IsPreflopChartsRestricted = Context.IsPreflopChartsRestricted,
                      IsTableStatsMode = Context.IsTableStatsMode,
                      IsAnonimousTable = Context.IsAnonimousTable,
                      IsLive = Context.IsLive,
                      TablePsd = Context.IsTableStatsMode ? Data.Psd : null,
                  });
        }

        private void ApplyMovedEvent(StatPageItemMovedInHudEventArgs args, FrameworkElement border)
        {
            // The publisher skips itself, because its own margin was already set by the drag.
            if (args.StatPageItemViewLogical == this)
            {
                return;
            }

            if (!args.StatPageItemViewLogical.HudDeltaParams.EqualsIgnoringIsReplayer(HudDeltaParams))
            {
                return;
            }

            // Items in the replayer follow items at a live table, and the reverse, only when the
            // synchronize setting is on; otherwise both must be in the same mode.
            if (!(ConfigReplayer.I.SynscronizeHUDWithRealGame 
                  || Context.IsReplayer == args.StatPageItemViewLogical.Context.IsReplayer))
            {
                return;
            }

            var manager = Context.TableHudManager;
            if (manager == null)
            {
                return;
            }

            var hudArea = manager.GetTableClientArea();
            if (hudArea != null)
            {
                var size = HudScaleHelper.GetHudTableArea(hudArea.Value).PrescaledClientAreaSize;
                // The delta is a fraction of the client area, so it is scaled back by this HUD's
                // own size: a delta X of 0.05 on a 1200 wide area shifts the margin by 60.
                border.ShiftMargin(size.Width * args.Delta.X, size.Height * args.Delta.Y);
            }
        }
        
        private void OnStatPageItemMoved(object s, MovedEventArgs e)
        {
            try
            {
                var border = (Border)s;
                var rootView = border.Child as FrameworkElement;
                Nullable<Rect> hudArea = null;
                Grid staticsticsViewParent = null;


                hudArea = Context.TableHudManager?.GetTableClientArea();
                staticsticsViewParent = border.FindParent<Grid>();


                if (hudArea == null || staticsticsViewParent == null)
                {
                    return;
                }

                var area = HudScaleHelper.GetHudTableArea(hudArea.Value);
                var clientSize = area.PrescaledClientAreaSize;
                var scaledDelta = HudMovingHelper.GetDeltaRelativeSize(area.PrescaledClientArea, e.Delta); // scale delta to scaled hud table

                // For a clipping border, the size of its inner child is used in the bounds check.
                rootView = (rootView as ClippingBorder)?.Child as FrameworkElement ?? rootView;

                if (border.Margin.Left < 0
                    || border.Margin.Top < 0
                    || border.Margin.Left + rootView.ActualWidth > staticsticsViewParent.ActualWidth - 1
                    || border.Margin.Top + rootView.ActualHeight > staticsticsViewParent.ActualHeight - 1)
                {
                    var oldMargin = border.Margin;

                    // Example: in an 800 by 600 grid, a 100 wide view at left 750 gives 850 > 799,
                    // so left becomes min(698, 750) = 698.
                    border.Margin = new Thickness(
                        Math.Min(staticsticsViewParent.ActualWidth - rootView.ActualWidth - 2, Math.Max(0, border.Margin.Left)), 
                        Math.Min(staticsticsViewParent.ActualHeight - rootView.ActualHeight - 2, Math.Max(0, border.Margin.Top)), 0, 0);

                    // The clamp correction is added to the delta in client area units, so that
                    // with a 1000 wide area the 52 pixel pull back becomes -0.052 and other HUDs
                    // match the clamped position.
                    scaledDelta = scaledDelta.Shift((border.Margin.Left - oldMargin.Left) / clientSize.Width, (border.Margin.Top - oldMargin.Top) / clientSize.Height);
                }

                Workflow.EventAggregator.GetEvent<StatPageItemMovedInHud>()
                    .Publish(new StatPageItemMovedInHudEventArgs
                        {StatPageItemViewLogical = this, Delta = scaledDelta});
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so a failed move publishes nothing.
                LogSessions.Hud.LogExceptionUnique("in OnStatPageItemMoved", ex);
            }
        }
        private void OnStatPageItemMoved(StatPageItemMovedInHudEventArgs args)
        {
            if (RootView != null)
            {
                ApplyMovedEvent(args, RootView);
            }
        }

        public void OnDoubleClick()
        {
            if (!Context.TableHudManager.CurrentHudData.Hand.IsZoom && !Context.IsStatisticsProhibited)
            {
                // The mode is switched first so that the manager is given the new value.
                Context.TableStatsMode(!Context.IsTableStatsMode);
                Context.TableHudManager.HandleTableStatsModeSwitch(Player.Nickname, Context.IsTableStatsMode);
            }
        }
        
        public override string ToString() => $"{Player.Nickname}: {StatPageItem.Content?.GetType().Name}";
    }
}
