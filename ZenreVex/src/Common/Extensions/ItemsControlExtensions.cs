/*
 * Scrolls an items control so that a given item ends up centred in its scrolling viewport.
 * ScrollToCenterOfView first tries to centre the item at once. If the item has no generated
 * container yet, or no scroll presenter sits above it, a ListView is told to scroll the item into
 * view and the centring is queued again at Loaded priority. BringIntoCenterOfView finds the
 * IScrollInfo that owns the offsets, works out the item's centre in that element's extent
 * coordinates, and sets clamped offsets.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;

namespace ZenreVex.Common.Extensions
{
    public static class ItemsControlExtensions
    {
        public static void ScrollToCenterOfView(this ItemsControl itemsControl, object item)
        {
            // Scroll immediately if possible
            if (!itemsControl.BringIntoCenterOfView(item))
            {
                // Otherwise wait until everything is loaded, then scroll
                if (itemsControl is ListView)
                    ((ListView)itemsControl).ScrollIntoView(item);
                // Loaded priority runs after pending render-priority work, so a container made by
                // ScrollIntoView can exist by then; the retry's bool result is discarded.
                itemsControl.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => itemsControl.BringIntoCenterOfView(item)));
            }
        }

        private static bool BringIntoCenterOfView(this ItemsControl itemsControl, object item)
        {
            UIElement container = itemsControl.ItemContainerGenerator.ContainerFromItem(item) as UIElement;
            if (container == null) return false;

            ScrollContentPresenter presenter = null;
            // Walks up the visual tree from the container, stopping at the items control itself,
            // to the nearest ScrollContentPresenter.
            for (Visual v = container; v != null && v != itemsControl; v = VisualTreeHelper.GetParent(v) as Visual)
                if ((presenter = v as ScrollContentPresenter) != null)
                    break;
            if (presenter == null) return false;

            // With CanContentScroll false the presenter scrolls in pixels itself; otherwise the
            // panel scrolls, found as the presenter's content or the first child of its
            // ItemsPresenter, else the presenter.
            IScrollInfo scrollInfo = !presenter.CanContentScroll
                ? presenter
                : presenter.Content as IScrollInfo ?? GetFirstVisualChild(presenter.Content as ItemsPresenter) as IScrollInfo ?? presenter;
            var size = container.RenderSize;
            var center = container.TransformToAncestor((Visual)scrollInfo).Transform(new Point(size.Width / 2.0, size.Height / 2.0));
            // The transform gives the centre relative to the visible area, and adding the current
            // offsets turns it into a position within the whole extent.
            center.Y += scrollInfo.VerticalOffset;
            center.X += scrollInfo.HorizontalOffset;

            if (scrollInfo is StackPanel || scrollInfo is VirtualizingStackPanel)
            {
                // These stack panels scroll logically in whole items, so the centre is the item's
                // index plus a half: item 4 gives 4.5.
                double logicalCenter = itemsControl.ItemContainerGenerator.IndexFromContainer(container) + 0.5;
                if ((((scrollInfo is StackPanel) ? ((StackPanel)scrollInfo).Orientation : ((VirtualizingStackPanel)scrollInfo).Orientation) == Orientation.Horizontal))
                    center.X = logicalCenter;
                else
                    center.Y = logicalCenter;
            }

            if (scrollInfo.CanVerticallyScroll) scrollInfo.SetVerticalOffset(BringFirstThirdIntoSecond(center.Y, scrollInfo.ViewportHeight, scrollInfo.ExtentHeight));
            if (scrollInfo.CanHorizontallyScroll) scrollInfo.SetHorizontalOffset(BringFirstThirdIntoSecond(center.X, scrollInfo.ViewportWidth, scrollInfo.ExtentWidth));

            return true;
        }

        private static double BringFirstThirdIntoSecond(double center, double viewport, double extent)
        {
            // The offset is the centre minus half the viewport, clamped at 0 and at extent minus
            // viewport. With viewport 200 and extent 1000, centre 500 gives 400, centre 50 gives 0
            // and centre 980 gives 800.
            return Math.Min(extent - viewport, Math.Max(0.0, center - viewport / 2));
        }

        private static DependencyObject GetFirstVisualChild(Visual visual)
        {
            if (visual == null) return null;
            if (VisualTreeHelper.GetChildrenCount(visual) == 0) return null;
            return VisualTreeHelper.GetChild(visual, childIndex: 0);
        }
    }
}
