/*
 * Formats the start and end dates of a win graph summary as dd.MM.yyyy text, treating a default
 * DateTime as an unset date.
 */
using Common;
using System;

namespace ZenreVex.DataView
{
    public class TournamentsWinGraphSummaryToDateRangeConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var model = value as TournamentWinGraphSummary;

            // A null or non-summary value shows no label.
            if (model == null)
                return null;
            
            if(model.DateStarts == default(DateTime) && model.DateEnds == default(DateTime))
                return null;

            // When only one date is set, just that date is shown instead of a half-empty range.
            if(model.DateStarts == default(DateTime))
                return $"{model.DateEnds:dd.MM.yyyy}";

            if(model.DateEnds == default(DateTime))
                return $"{model.DateStarts:dd.MM.yyyy}";

            return $"{model.DateStarts:dd.MM.yyyy} - {model.DateEnds:dd.MM.yyyy}";
        }
    }
}
