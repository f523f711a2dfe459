/*
 * Shows an element only while a bound enum value equals the member named by the converter
 * parameter and collapses it otherwise. EnumType has to be set before the binding runs.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace GARVILIX.Infrastructure.Helper
{
    public class EnumToVisibilityConverter : IValueConverter
        {
            #region IValueConverter Members

            public Type EnumType { get; set; }

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return object.Equals(value, Enum.Parse(EnumType, parameter.ToString())) ? Visibility.Visible : Visibility.Collapsed ;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Takes back the Visibility that Convert produces.
                return ((Visibility)value == Visibility.Visible) ? Enum.Parse(EnumType, parameter.ToString()) : Enum.ToObject(EnumType, 0); 
            }

            #endregion
        
    }
}
