using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Common
{
    /// <summary>
    /// A one-way value converter that XAML can create in place as a markup extension, so it needs
    /// no resource entry.
    /// </summary>
    public abstract class MarkupConverter : MarkupExtension, IValueConverter
    {
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        /// <summary>
        /// These converters only work from source to target.
        /// </summary>
        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException($"{GetType().Name} converts one way only");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
