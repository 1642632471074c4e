using System;
using System.Globalization;
using System.Windows.Data;

namespace ZenreVex.DataView
{
    public class StatisticsViewDataConveter : IMultiValueConverter
    {
        /// <summary>
        /// The binding supplies the StatisticsViewData at index 0 and the StatisticsViewContext at
        /// index 1; the view is the popup of the context's popup profile for that data.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var data = (StatisticsViewData)values[0];
            var context = (StatisticsViewContext)values[1];

            return ManualPopupHelper.CreatePopupView(context.PopupProfile.Popup, data, context, 0, out _);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
