using System.Windows.Media;

namespace Common
{
    public static class BrushExtensions
    {
        /// <summary>
        /// The brush a colour string such as "white" or "#50FFFFFF" names.
        /// </summary>
        public static Brush ToBrush(this string color)
        {
            return (Brush)new BrushConverter().ConvertFromString(color);
        }

        public static Brush ToBrush(this string color, double opacity)
        {
            var brush = color.ToBrush();
            brush.Opacity = opacity;
            return brush;
        }
    }
}
