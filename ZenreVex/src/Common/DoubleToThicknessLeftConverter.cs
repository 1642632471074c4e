/*
 * Turns a double into a Thickness with only the left side set, so 12.0 becomes (12, 0, 0, 0).
 */
using System;
using System.Globalization;
using System.Windows;
using Common;

namespace ZenreVex.Common
{
    public class DoubleToThicknessLeftConverter : MarkupConverter
    {
        #region Overrides

        /// <summary>
        /// The value must be a boxed double, or the cast throws.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new Thickness((double) value, 0, 0, 0);
        }

        #endregion
    }
}
