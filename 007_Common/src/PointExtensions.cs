using System.Windows;

namespace Common
{
    public static class PointExtensions
    {
        public static Point Shift(this Point point, Point delta)
        {
            return new Point(point.X + delta.X, point.Y + delta.Y);
        }

        public static Point Shift(this Point point, double dx, double dy)
        {
            return new Point(point.X + dx, point.Y + dy);
        }

        /// <summary>
        /// The point with X multiplied by scaleX and Y by scaleY, e.g. a share of a size into
        /// pixels.
        /// </summary>
        public static Point Scale(this Point point, double scaleX, double scaleY)
        {
            return new Point(point.X * scaleX, point.Y * scaleY);
        }
    }
}
