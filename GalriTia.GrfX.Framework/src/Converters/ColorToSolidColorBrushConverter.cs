/*
 * WPF binding converter that turns a Color into a new SolidColorBrush and back, passing null
 * through unchanged in both directions.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace GalriTia.GrfX.Framework.Converters
{
    public class ColorToSolidColorBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // The unboxing cast throws if the bound value is not a Color.
                return new SolidColorBrush((Color)value);
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // Any non-null value that is not a SolidColorBrush throws here.
                return ((SolidColorBrush)value).Color;
            }

            return value;
        }
    }
}
