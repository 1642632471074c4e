/*
 * Formats an integer hour as a two-digit clock label, so 7 becomes "07:00"; any non-int value
 * passes through unchanged.
 */
using System;
using System.Globalization;
using Common;

namespace ZenreVex.DataView
{
    public class DatetimeHourConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Int32
                ? $"{((Int32)value).ToString("00")}:00"
                :value;
        }
    }
}
