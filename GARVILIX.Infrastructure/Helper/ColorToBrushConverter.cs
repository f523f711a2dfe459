/*
 * Turns a bound Color into a new SolidColorBrush for WPF bindings. Because ProvideValue returns
 * the instance itself, the converter can be written inline in XAML as a markup extension instead
 * of being declared as a resource.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;

namespace GARVILIX.Infrastructure.Helper
{
    #region Theme converter classes

    public class ColorToBrushConverter : MarkupExtension, IValueConverter
    {
        #region IValueConverter Members

        object IValueConverter.Convert(object value, Type targetType,
                                       object parameter, CultureInfo culture)
        {
            // Unboxes value as a Color, so any other value throws.
            return new SolidColorBrush((Color) value);
        }

        object IValueConverter.ConvertBack(object value, Type targetType,
                                           object parameter, CultureInfo culture)
        {
            return value;
        }

        #endregion

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}

#endregion
