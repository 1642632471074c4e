/*
 * Sizes a grid row or column from a bound value: null gives automatic sizing, and any other value
 * takes one share of the remaining space.
 */
using System;
using Common;

namespace ZenreVex.DataView
{
    public class NullToGridLengthConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value == null ? System.Windows.GridLength.Auto : new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
        }
    }
}
