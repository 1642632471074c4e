using System.Windows;

namespace Common
{
    public static class ThicknessExtensions
    {
        public static Thickness Shift(this Thickness thickness, double left, double top, double right, double bottom)
        {
            return new Thickness(thickness.Left + left, thickness.Top + top, thickness.Right + right, thickness.Bottom + bottom);
        }

        public static Thickness Shift(this Thickness thickness, Thickness delta)
        {
            return thickness.Shift(delta.Left, delta.Top, delta.Right, delta.Bottom);
        }

        /// <summary>
        /// Each side divided by its own divisor; for example 30,20,30,20 by 3,2,3,2 gives
        /// 10,10,10,10.
        /// </summary>
        public static Thickness Divide(this Thickness thickness, double left, double top, double right, double bottom)
        {
            return new Thickness(thickness.Left / left, thickness.Top / top, thickness.Right / right, thickness.Bottom / bottom);
        }

        /// <summary>
        /// Every side times factor; for example 1,0,1,0 times 2 gives 2,0,2,0.
        /// </summary>
        public static Thickness Multiply(this Thickness thickness, double factor)
        {
            return new Thickness(thickness.Left * factor, thickness.Top * factor, thickness.Right * factor, thickness.Bottom * factor);
        }

        /// <summary>
        /// Every side is zero.
        /// </summary>
        public static bool IsDefault(this Thickness thickness)
        {
            return thickness.Left == 0 && thickness.Top == 0 && thickness.Right == 0 && thickness.Bottom == 0;
        }

        /// <summary>
        /// No side is negative.
        /// </summary>
        public static bool IsPositive(this Thickness thickness)
        {
            return thickness.Left >= 0 && thickness.Top >= 0 && thickness.Right >= 0 && thickness.Bottom >= 0;
        }
    }
}
