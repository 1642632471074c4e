using System;
using System.Windows;

namespace Common
{
    public static class RectExtensions
    {
        public static Rect Shift(this Rect rect, double dx, double dy)
        {
            return new Rect(rect.X + dx, rect.Y + dy, rect.Width, rect.Height);
        }

        public static Point Center(this Rect rect)
        {
            return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
        }

        /// <summary>
        /// Position and size rounded to the given digits; a NaN size stays NaN.
        /// </summary>
        public static Rect Rounded(this Rect rect, int digits)
        {
            return new Rect(Math.Round(rect.X, digits), Math.Round(rect.Y, digits), Math.Round(rect.Width, digits), Math.Round(rect.Height, digits));
        }

        /// <summary>
        /// The two rects share some area; rects that only touch at an edge do not.
        /// </summary>
        public static bool OverlayedBy(this Rect rect, Rect other)
        {
            return rect.Left < other.Right && other.Left < rect.Right && rect.Top < other.Bottom && other.Top < rect.Bottom;
        }

        /// <summary>
        /// The point of the rect closest to point: point itself when it lies inside, otherwise
        /// moved onto the nearest edge; for example (-5, 20) and the rect 0,0 10x10 give (0, 10).
        /// </summary>
        public static Point GetNearestPointTo(this Rect rect, Point point)
        {
            return new Point(Math.Min(Math.Max(point.X, rect.Left), rect.Right),
                Math.Min(Math.Max(point.Y, rect.Top), rect.Bottom));
        }
    
        /// <summary>
        /// The rect less a margin on each side; for example 0,0 100x50 less 5 all round gives
        /// 5,5 90x40.
        /// </summary>
        public static Rect SubsctractMargin(this Rect rect, Thickness margin)
        {
            return new Rect(rect.Left + margin.Left, rect.Top + margin.Top,
                Math.Max(0, rect.Width - margin.Left - margin.Right), Math.Max(0, rect.Height - margin.Top - margin.Bottom));
        }

        /// <summary>
        /// The rect with its top edge moved up by delta, its bottom edge staying; a negative delta
        /// cuts the top off: 0,0 100x50 extended by -30 gives 0,30 100x20.
        /// </summary>
        public static Rect ExtentTop(this Rect rect, double delta)
        {
            return new Rect(rect.Left, rect.Top - delta, rect.Width, Math.Max(0, rect.Height + delta));
        }
    }
}
