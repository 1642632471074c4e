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
        /// Both coordinates multiplied, as a share of a size made into a point of it: (0.5, 0.25)
        /// scaled by 800 and 600 gives (400, 150).
        /// </summary>
        public static Point Scale(this Point point, double scaleX, double scaleY)
        {
            return new Point(point.X * scaleX, point.Y * scaleY);
        }
    }
}
