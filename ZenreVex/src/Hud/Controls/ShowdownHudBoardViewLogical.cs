/*
 * Builds the bordered card image of a showdown board and keeps the boards of several tables moving
 * together. A drag turns the pixel move into a delta relative to the table's client area and
 * publishes it on the event aggregator. Every instance subscribes in its constructor, and each
 * other instance with equal delta params applies that delta against its own table's client area.
 */
namespace ZenreVex.Hud.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using ZenreVex.Common;
    using ZenreVex.DataView;
    using ZenreVex.Hud.Helpers;
    using ZenreVex.Poker;

    using global::Common;

    using static global::Common.MovingHelper;
    using static global::Common.Workflow;

    /// <summary>
    /// Overlay for the board of the last showdown; dragging it moves the boards of the tables with
    /// the same delta params.
    /// </summary>
    public class ShowdownHudBoardViewLogical : FrameworkElementLogical
    {
        private readonly Board board;

        private readonly StatisticsViewContext total;

        public readonly HudDeltaParams HudDeltaParams;

        public ShowdownHudBoardViewLogical(Board board, StatisticsViewContext total, HudDeltaParams hudDeltaParams)
        {
            this.board = board;
            this.total = total;
            this.HudDeltaParams = hudDeltaParams;
            // Every instance receives every published move, its own included, so the handler
            // filters them.
            EventAggregator.GetEvent<ShowdownBoardViewMoved>().Subscribe(this.OnShowdownBoardViewMoved);
        }

        public override FrameworkElement GetRootView()
        {
            // With no board cards, no view is built and null is returned.
            if (this.board == null || this.board.Cards.Count == 0)
            {
                return null;
            }

            var cardImage = (UIElement)CardsStringToViewConverter.Convert(this.board.BoardStr);

            var bor = cardImage.PackIntoBorder("#323232".ToBrush(), 3.0).WithPadding(4.0);

            bor.BindToMovingEvents(this.BorDraggingMoved);

            // Like the seat views, the board hides itself 8000 ms after loading.
            return this.SetProperties(bor).HideAfterLoaded(8000);
        }

        private void BorDraggingMoved(object sender, MovedEventArgs e)
        {
            var element = (FrameworkElement)sender;
            var clientArea = this.total.TableHudManager?.GetTablePrescaleClientArea();
            if (clientArea == null || !(element.Parent is Grid))
            {
                return;
            }

            var delta = HudMovingHelper.GetDeltaRelativeSize(clientArea.Value, e.Delta);
            if (HudMovingHelper.IsOutParentGrid(element))
            {
                // When the dragged element lies outside its parent grid, the correction that
                // brings it back into view is added to the published delta, so the other boards
                // get the same correction.
                delta = delta.Shift(HudMovingHelper.ShiftToVisibleArea(element, clientArea.Value));
            }

            EventAggregator.GetEvent<ShowdownBoardViewMoved>().Publish(
                new ShowdownBoardViewMovedEventArgs { Delta = delta, ViewLogical = this });
        }

        private void OnShowdownBoardViewMoved(ShowdownBoardViewMovedEventArgs args)
        {
            // An instance whose view was never built (no board cards) ignores moves, and the
            // sender skips its own event.
            if (this.RootView == null || ReferenceEquals(args.ViewLogical, this) || !args.ViewLogical.HudDeltaParams.Equals(this.HudDeltaParams))
            {
                return;
            }

            var clientArea = this.total.TableHudManager?.GetTablePrescaleClientArea();
            if (clientArea == null)
            {
                return;
            }

            // Using this table's own client area lets one relative delta fit tables of different
            // sizes.
            HudMovingHelper.ShiftByRelativeDelta(this.RootView, clientArea.Value, args.Delta);
        }
    }
}
