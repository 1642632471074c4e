using System.Windows;

namespace Common
{
    public static class ThicknessExtensions
    {
        public static Thickness Shift(this Thickness thickness, double left, double top, double right, double bottom)
        {
            return new Thickness(thickness.Left + left, thickness.Top + top, thickness.Right + right, thickness.Bottom + bottom);
        }
    }
}
