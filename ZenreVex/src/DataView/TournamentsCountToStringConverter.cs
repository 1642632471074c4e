/*
 * Turns a tournament count into a display label, using the singular resource word for exactly one
 * and the plural word after ToStringWithComma otherwise.
 */
using Common;
using ZenreVex.Properties;
using System;

namespace ZenreVex.DataView
{
    public class TournamentsCountToStringConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast throws unless value is a boxed int.
            var number = (int)value;

            if(number == 1)
                return $"{1} {Properties.Poker.Tournament}";
                
            return $"{number.ToStringWithComma()} {Properties.Poker.Tournaments}";
        }
    }
}
