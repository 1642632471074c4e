/*
 * Multi-binding converter that builds a new HandPlotView from a bound HandPlotInfo and
 * HandPlotOptions; it converts one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public class HandPlotViewModelToViewConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding order matters: values[0] must be the HandPlotInfo and values[1] the
            // options, or these casts throw.
            HandPlotInfo handPlotInfo = (HandPlotInfo)values[0];
            HandPlotOptions options = (HandPlotOptions)values[1];

            // Each call creates a new view rather than reusing one.
            return new HandPlotView(handPlotInfo, options);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
