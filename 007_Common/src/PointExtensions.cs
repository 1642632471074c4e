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
    }
}
