using System;
using System.Globalization;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// A colour string to its brush; null or empty gives no brush.
    /// </summary>
    public class StringOrNullToBrushConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return BrushCache.Default.GetBrush(value as string);
        }
    }
}
