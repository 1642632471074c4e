/*
 * Builds a draggable showdown panel for one seat that shows its cards and, when known, its all-in
 * equity, and moves seat panels together when they share delta settings. New info arrives through
 * OnShowdownSeatHudInfoChanged, which keeps only its own seat's info and flags the view for
 * rebuilding; GetRootView then creates the panel. Dragging a panel publishes a size-relative delta
 * on a shared event. Every other subscribed seat view with equal HudDeltaParams applies that delta
 * to its own root view.
 */
namespace ZenreVex.Hud.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using ZenreVex.Common;
    using ZenreVex.DataView;
    using ZenreVex.Hud.Entities;
    using ZenreVex.Hud.Helpers;

    using global::Common;

    using static global::Common.MovingHelper;
    using static global::Common.Workflow;

    public class ShowdownHudSeatViewLogical : FrameworkElementLogical
    {
        private readonly int seatNumber;

        private readonly StatisticsViewContext total;

        public readonly HudDeltaParams HudDeltaParams;

        private ShowdownSeatHudInfo currentInfo;

        public int SeatNmb => this.seatNumber;

        public ShowdownHudSeatViewLogical(int seatNumber, StatisticsViewContext total, HudDeltaParams hudDeltaParams, ShowdownSeatHudInfo info)
        {
            this.seatNumber = seatNumber;
            this.total = total;
            this.HudDeltaParams = hudDeltaParams;
            this.currentInfo = info;
            // Subscribes in the constructor, so the view also receives its own published moves,
            // which the handler skips.
            EventAggregator.GetEvent<ShowdownSeatViewMoved>().Subscribe(this.OnShowdownSeatViewMoved);
        }

        public void OnShowdownSeatHudInfoChanged(ShowdownSeatHudInfo info)
        {
            // Info for other seats is ignored, so the same stream of every seat's info can be
            // passed to each view.
            if (info.SeatNmb != this.SeatNmb)
            {
                return;
            }

            this.currentInfo = info;
            this.RequiresUpdate = true;
        }

        public override FrameworkElement GetRootView()
        {
            // With no info or no cards, no view is produced.
            if (this.currentInfo?.Cards == null)
            {
                return null;
            }

            var cardImage = (UIElement)CardsStringToViewConverter.Convert(this.currentInfo.Cards.AbbreviationAhJs);

            var st = new StackPanel().WithChildren(
                cardImage.PackIntoBorder("#323232".ToBrush(), 3.0).WithPadding(4.0));

            if (this.currentInfo.AllinEquity.HasValue)
            {
                st.AddChild(
                    new TextBlock { Text = $"{this.currentInfo.AllinEquity.Value.Rounded(0)}%", Foreground = Brushes.White, FontSize = 13.0 }.AlignToCenter());
            }

            var bor = st.PackIntoBorder("#323232".ToBrush(), 0.7).WithPadding(4.0);

            bor.BindToMovingEvents(this.BorDraggingMoved);
            bor.ToolTip = this.currentInfo.Nickname;

            // After applying shared properties, the panel is set to hide itself once loaded, using
            // the 8000 delay value.
            return this.SetProperties(bor).HideAfterLoaded(8000);
        }

        private void BorDraggingMoved(object sender, MovedEventArgs e)
        {
            var element = (FrameworkElement)sender;
            var clientArea = this.total.TableHudManager?.GetTablePrescaleClientArea();
            // A move is handled only when the table's client area is known and the panel sits
            // directly inside a Grid.
            if (clientArea == null || !(element.Parent is Grid))
            {
                return;
            }

            // The pixel delta becomes a delta relative to the client area's size, so each view can
            // apply it at its own scale; if the panel has left its grid, a shift that brings it
            // back into view is added.
            var delta = HudMovingHelper.GetDeltaRelativeSize(clientArea.Value, e.Delta);
            if (HudMovingHelper.IsOutParentGrid(element))
            {
                delta = delta.Shift(HudMovingHelper.ShiftToVisibleArea(element, clientArea.Value));
            }

            EventAggregator.GetEvent<ShowdownSeatViewMoved>().Publish(
                new ShowdownSeatViewMovedEventArgs { Delta = delta, ViewLogical = this });
        }

        private void OnShowdownSeatViewMoved(ShowdownSeatViewMovedEventArgs args)
        {
            // Skips the move when the view is not built yet, when the move came from this view, or
            // when the sender's delta params differ, so only matching views move as a group.
            if (this.RootView == null || ReferenceEquals(args.ViewLogical, this) || !args.ViewLogical.HudDeltaParams.Equals(this.HudDeltaParams))
            {
                return;
            }

            // The relative delta is turned back into a shift for this view's root using the
            // current client area; if that area is unknown, the move is dropped.
            var clientArea = this.total.TableHudManager?.GetTablePrescaleClientArea();
            if (clientArea == null)
            {
                return;
            }

            HudMovingHelper.ShiftByRelativeDelta(this.RootView, clientArea.Value, args.Delta);
        }
    }
}
