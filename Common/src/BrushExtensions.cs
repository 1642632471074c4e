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

        /// <summary>
        /// Black on a light colour, white on a dark one, so what is drawn on the colour can be read.
        /// </summary>
        public static Brush ToContrastBrush(this string color)
        {
            var c = (Color)ColorConverter.ConvertFromString(color);
            return 0.299 * c.R + 0.587 * c.G + 0.114 * c.B > 128 ? Brushes.Black : Brushes.White;
        }

        public static Brush ToBrush(this string color, double opacity)
        {
            var brush = color.ToBrush();
            brush.Opacity = opacity;
            return brush;
        }
    }
}
