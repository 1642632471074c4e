using System;
using System.Windows;
using System.Windows.Controls;
using Common;

namespace ZenreVex.Hud.Helpers
{
    /// <summary>
    /// Dragging of HUD elements over a table, with moves told as fractions of the table's client
    /// area so that HUDs of other sizes can follow them.
    /// </summary>
    public static class HudMovingHelper
    {
        /// <summary>
        /// The element is dragged with the left mouse button by its margin in the HUD grid; the
        /// handler hears the whole move when the button is released.
        /// </summary>
        public static void BindToMovingEvents(this FrameworkElement element, MovingHelper.MovedEventHandler onMoved)
        {
            MovingHelper.SetEnabled(element, true);
            MovingHelper.SetContainerType(element, MovingHelper.ContainerTypes.Grid);
            MovingHelper.SetMoveByLeftMouse(element, true);
            MovingHelper.AddMovedHandler(element, onMoved);
        }

        /// <summary>
        /// The delta as a fraction of the area's size; for example 40 pixels across an area 800
        /// wide give 0.05.
        /// </summary>
        public static Point GetDeltaRelativeSize(Rect area, Point delta)
        {
            return new Point(delta.X / area.Width, delta.Y / area.Height);
        }

        /// <summary>
        /// Part of the element lies outside the grid it sits in.
        /// </summary>
        public static bool IsOutParentGrid(FrameworkElement element)
        {
            var grid = element.FindParent<Grid>();
            if (grid == null)
                return false;

            var margin = element.Margin;
            return margin.Left < 0 || margin.Top < 0
                   || margin.Left + element.ActualWidth > grid.ActualWidth
                   || margin.Top + element.ActualHeight > grid.ActualHeight;
        }

        /// <summary>
        /// Moves the element back inside its grid, 2 pixels in from the right and bottom edges,
        /// and gives that move as a fraction of the area's size.
        /// </summary>
        public static Point ShiftToVisibleArea(FrameworkElement element, Rect area)
        {
            var grid = element.FindParent<Grid>();
            if (grid == null)
                return new Point();

            var oldMargin = element.Margin;
            element.Margin = new Thickness(
                Math.Min(grid.ActualWidth - element.ActualWidth - 2, Math.Max(0, oldMargin.Left)),
                Math.Min(grid.ActualHeight - element.ActualHeight - 2, Math.Max(0, oldMargin.Top)), 0, 0);

            return GetDeltaRelativeSize(area, new Point(element.Margin.Left - oldMargin.Left, element.Margin.Top - oldMargin.Top));
        }

        /// <summary>
        /// Moves the element by a delta given as a fraction of the area's size.
        /// </summary>
        public static void ShiftByRelativeDelta(FrameworkElement element, Rect area, Point delta)
        {
            element.ShiftMargin(area.Width * delta.X, area.Height * delta.Y);
        }
    }
}
