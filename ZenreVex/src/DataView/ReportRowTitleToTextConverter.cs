using System;
using System.Globalization;
using System.Windows.Data;

namespace ZenreVex.DataView
{
    public class ReportRowTitleToTextConverter : IMultiValueConverter
    {
        /// <summary>
        /// The binding supplies the row's title at index 0 and the report's IReportRowTitleConverter
        /// at index 1; a title the report has no converter for shows as its text.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var converter = values[1] as IReportRowTitleConverter;

            return converter != null && converter.CanConvert(values[0]) ? converter.Convert(values[0]) : values[0]?.ToString();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
