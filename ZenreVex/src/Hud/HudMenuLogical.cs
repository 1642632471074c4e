/*
 * Logic for a draggable HUD menu over a table: it builds the menu view with its view model and
 * turns on mouse moving. When the HUD is locked, each drag is turned into a delta relative to the
 * table client area. If the table-area setting is on, a menu pushed outside the grid is shifted
 * back into view. The delta is then published on the HudMenuMoved event. Every instance subscribes
 * to that event, and the other menus whose HudDeltaParams match shift themselves by the same
 * delta, so all the linked menus move together.
 */
using System;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.Hud.Helpers;
using ZenreVex.Model;

namespace ZenreVex.Hud
{
    public class HudMenuLogical : FrameworkElementLogical
    {
        private readonly StatisticsViewContext _viewContext;
        public GameTypeOption GameType { get; set; }
        public int HudProfileId { get; set; }
        public ISwitchProfileDialogObserver ISwitchProfileDialogObserver { get; set; }
        public HudDeltaParams HudDeltaParams { get; set; }
        public IntPtr TableHwnd { get; set; }
        public bool IsReplayer { get; set; }

        public HudMenuLogical(StatisticsViewContext viewContext)
        {
            _viewContext = viewContext;
            // The subscription is made in the constructor, so even an instance whose root view has
            // not been built yet gets moves from the other menus.
            Workflow.EventAggregator.GetEvent<HudMenuMoved>().Subscribe(OnHudMenuMoved);
        }

        public override System.Windows.FrameworkElement GetRootView()
        {
            // A brush with alpha 1 is almost invisible but still paints the panel, so mouse hits
            // land on it and the menu can be dragged by its empty area.
            var view = new HudMenuView
            {
                DataContext = new HudMenuViewModel(GameType, HudProfileId, ISwitchProfileDialogObserver, TableHwnd),
                Background = "#01000000".ToBrush()
            };

            var canMoveByMouse = true;

            MovingHelper.SetEnabled(view, canMoveByMouse);
            MovingHelper.SetContainerType(view, MovingHelper.ContainerTypes.Canvas);
            MovingHelper.SetMoveByLeftMouse(view, canMoveByMouse);
            MovingHelper.SetSubsribeOnPreviewEvents(view, canMoveByMouse);
            // The moved event is published continuously while the mouse moves, so the linked menus
            // follow the drag step by step.
            MovingHelper.SetAllowCaptureMouse(view, false);
            MovingHelper.SetPublishBoolEventContinuosly(view, true);
            MovingHelper.AddMovedHandler(view, MovingHelper_Moved);
            return view;
        }

        private void MovingHelper_Moved(object sender, MovingHelper.MovedEventArgs e)
        {
            // Moves of an unlocked HUD are not passed on, so the other menus stay where they are.
            if (!ConfigHudGeneral.I.IsHudLocked)
                return;

            System.Windows.FrameworkElement visual = null;
            System.Windows.Rect? parentGridRelativeSize = null;
            System.Windows.Controls.Grid parentGrid = null;
            
            // The client area and the parent grid are looked up only when moves are kept inside
            // the table area. When they are not, both stay null and nothing is published.
            if (CoreAdvancedConfig.I.IsHudLockMovingToTableArea)
            {
                visual = (System.Windows.FrameworkElement)sender;
                var tableHudManager = _viewContext.TableHudManager;
                parentGridRelativeSize = tableHudManager?.GetTablePrescaleClientArea();
                parentGrid = visual.FindParent<System.Windows.Controls.Grid>();
            }

            if (parentGridRelativeSize.HasValue && parentGrid != null)
            {
                // The raw pixel delta is turned into a delta relative to the client area, so menus
                // on tables of other sizes move in proportion.
                var delta = HudMovingHelper.GetDeltaRelativeSize(parentGridRelativeSize.Value, e.Delta);
                if (HudMovingHelper.IsOutParentGrid(visual))
                    delta = delta.Shift(HudMovingHelper.ShiftToVisibleArea(visual, parentGridRelativeSize.Value));

                Workflow.EventAggregator.GetEvent<HudMenuMoved>().Publish(new HudMenuMovedEventArgs
                {
                    HudMenuLogical = this,
                    Delta = delta
                });
            }
        }

        /// <summary>
        /// A move is applied only when the sender's delta params match this menu's (ignoring the
        /// replayer flag) and the sender is another menu. A replayer menu and a live-table menu
        /// follow each other only if HUD synchronisation with the real game is enabled.
        /// </summary>
        private void MovingHelper_OnHudMenuMoved(HudMenuMovedEventArgs obj)
        {
            var hudDeltaParams = obj.HudMenuLogical.HudDeltaParams;
            if (!hudDeltaParams.EqualsIgnoringIsReplayer(HudDeltaParams))
                return;

            if (obj.HudMenuLogical == this)
                return;

            if (!ConfigReplayer.I.SynscronizeHUDWithRealGame && IsReplayer != obj.HudMenuLogical.IsReplayer)
                return;

            var parentGridRelativeSize = _viewContext.TableHudManager?.GetTablePrescaleClientArea();

            // Without a table HUD manager or client area the move is dropped rather than applied
            // in absolute pixels.
            if (parentGridRelativeSize.HasValue)
                HudMovingHelper.ShiftByRelativeDelta(RootView, parentGridRelativeSize.Value, obj.Delta);
        }

        private void OnHudMenuMoved(HudMenuMovedEventArgs obj)
        {
            if (obj.HudMenuLogical != this)
                MovingHelper_OnHudMenuMoved(obj);
        }
    }
}
