using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Common;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A win graph's points as the line of amount won over hands, a win upwards, for a polyline
    /// stretched to its space.
    /// </summary>
    public class WinGraphPointsConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var points = value as List<WinGraphPoint>;
            return points == null ? null : new PointCollection(points.Select(x => new Point(x.HandsCount, -x.AmountWon)));
        }
    }
}
