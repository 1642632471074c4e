/*
 * Formats a bound value for display: an int becomes its text, with zero shown as "none", and any
 * other value passes through unchanged.
 */
using System;

namespace ZenreVex.PopupHudEditor
{
    public class NicknameMaxLengthConverter : global::Common.MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is int valueInt)
            {
                if (valueInt == 0)
                {
                    return "none";
                }
                else
                {
                    return valueInt.ToString();
                }
            }
            else
            {
                // Non-int values, including null, are returned as they are.
                return value;
            }

        }
    }
}
