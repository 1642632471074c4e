using System;
using System.Windows;

namespace Common
{
    public static class RectExtensions
    {
        /// <summary>
        /// The point of the rect closest to point: point itself when it lies inside, otherwise
        /// moved onto the nearest edge; for example (-5, 20) and the rect 0,0 10x10 give (0, 10).
        /// </summary>
        public static Point GetNearestPointTo(this Rect rect, Point point)
        {
            return new Point(Math.Min(Math.Max(point.X, rect.Left), rect.Right),
                Math.Min(Math.Max(point.Y, rect.Top), rect.Bottom));
        }
    }
}
