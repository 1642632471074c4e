/*
 * Builds the content for one range report result from a multi-binding of four values: stat data,
 * context, an expansion flag and the result view model. Only the flag and the view model are read.
 * A collapsed result gets no content. In custom stat mode the result gets a preflop or postflop
 * stat popup with a margin and a dark border. Otherwise it gets whatever
 * StatisticsViewDataConveter builds. Conversion works one way only.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;

namespace ZenreVex.RangeResearch.Controls
{
    public class RangeReportResultViewModelToContentViewConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            _ = (StatisticsViewData) values[0];
            _ = (StatisticsViewContext) values[1];
            var isExpanded = (bool)values[2];
            var rrvm = (RangeReportResultViewModel)values[3];

            if (isExpanded)
            {
                if (rrvm.IsCustomStatMode)
                {
                    // Custom stat mode needs the stat data loaded before the view is built, so a
                    // missing StatData throws here instead of producing an empty popup.
                    if (rrvm.StatisticsViewData.StatData == null)
                    {
                        throw new InvalidOperationException(
                            $"resultVm.{nameof(rrvm.StatisticsViewData)}.{nameof(rrvm.StatisticsViewData.StatData)} should be filled until building report result view");
                    }

                    // The report's custom filter picks the popup: a preflop filter gives the
                    // preflop view and any other filter the postflop view, both with the same
                    // margin and border.
                    if (rrvm.Result.Header.Report.CustomFilter.IsPreflopFilter())
                    {
                        return new PreflopStatPopupView(0, rrvm.StatisticsViewData, rrvm.StatisticsViewContext,
                            rrvm.Result.Header.Report.CustomFilter).WithMargin(20, 20, 0, 0).PackIntoBorder("#353535", 3);
                    }

                    return new PostflopStatPopupView(0, rrvm.StatisticsViewData, rrvm.StatisticsViewContext,
                        rrvm.Result.Header.Report.CustomFilter).WithMargin(20, 20, 0, 0).PackIntoBorder("#353535", 3);
                }

                // Outside custom stat mode the other converter does the work; it gets data and
                // context in that order, with no target type, parameter or culture.
                return new StatisticsViewDataConveter().Convert(new object[] {rrvm.StatisticsViewData, rrvm.StatisticsViewContext}, null, null, null);
            }
            else
            {
                return null;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
