using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;

namespace ZenreVex.DataView
{
    public class ListContainsConverter : IMultiValueConverter
    {
        /// <summary>
        /// The binding supplies a list at index 0 and an item at index 1; true when the list holds
        /// the item.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values[0] is IList list && list.Contains(values[1]);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
