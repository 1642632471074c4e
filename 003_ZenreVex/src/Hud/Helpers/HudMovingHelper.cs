using System.Windows;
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
    }
}
