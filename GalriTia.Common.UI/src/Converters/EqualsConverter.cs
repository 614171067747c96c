using System;
using System.Linq;
using System.Windows.Data;

namespace GalriTia.Common.UI.Converters
{
    /// <summary>
    /// True when every value equals every other by object.Equals, so equal boxed numbers, enums
    /// and strings compare as equal.
    /// </summary>
    public class EqualsConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Compares all pairs, n squared in count; an empty or single-element array gives true.
            return values.SelectMany(value1 => values, (value1, value2) => new { value1, value2 }).Where(a => !Equals(a.value1, a.value2)).Select(a => a.value1).Any() == false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
