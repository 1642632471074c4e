/*
 * Picks a brush from the sign of a won amount.
 */
using System;
using Common;

namespace ZenreVex.DataView
{
    public class WonAmountToBrushLightBackgroundConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast throws unless value is a boxed double. A result of exactly zero from
            // Rounded(2) gets the first brush.
            if(((double)value).Rounded(2) >= 0) 
                return "#53ae45".ToBrush();

            return "#d63c0c".ToBrush();
        }
    }
}
