/*
 * One-way binding converter that negates a boolean; converting back is not supported.
 */
using System;
using System.Windows.Data;

namespace GalriTia.GrfX.Framework.Converters
{
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null or non-bool value throws on the unboxing cast instead of yielding a default.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
