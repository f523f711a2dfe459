/*
 * Binds an enum value to a bool: Convert gives true when the value equals the member named by the
 * converter parameter, and ConvertBack turns true into that member.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace GARVILIX.Infrastructure.Helper
{
    public class EnumToBoolConverter : IValueConverter
    {
        #region IValueConverter Members
        public Type EnumType { get; set; }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // EnumType must be set and the parameter must name one of its members; Enum.Parse
            // throws otherwise.
            return object.Equals(value, Enum.Parse(EnumType, parameter.ToString()));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unchecking writes nothing back, so the radio button that is checked sets the value.
            return ((bool)value) ? Enum.Parse(EnumType, parameter.ToString()) : Binding.DoNothing;
        }
        #endregion
    }
}
