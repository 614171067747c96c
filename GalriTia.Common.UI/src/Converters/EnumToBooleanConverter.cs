/*
 * Converts an enum value to true when it is one of the names listed in the parameter; converts a
 * true bool back to the enum value named by the parameter.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace GalriTia.Common.UI.Converters
{
    public class EnumToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var strParam = parameter as string;
            if (string.IsNullOrEmpty(strParam) || value == null)
            {
                return DependencyProperty.UnsetValue;
            }

            // An undefined numeric value, such as one cast from an int outside the enum, gives
            // UnsetValue instead of false; value must be of an enum type here.
            if (Enum.IsDefined(value.GetType(), value) == false)
            {
                return DependencyProperty.UnsetValue;
            }

            string[] splittedParam = strParam.Split(new[] { ';' });
            // Names are separated by ';' and parsed case-sensitively, and an unknown name makes
            // Enum.Parse throw. Example: value Red with parameter "Red;Green" gives true, and with
            // "Blue" gives false.
            var parameterValues = splittedParam.Select(splittedParameterString => Enum.Parse(value.GetType(), splittedParameterString));
            return parameterValues.Contains(value);
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var strParam = parameter as string;
            if (string.IsNullOrEmpty(strParam))
            {
                return DependencyProperty.UnsetValue;
            }

            // False gives Binding.DoNothing, so clearing one bool does not change the source; true
            // parses the whole parameter as the value to write.
            return ((bool)value) == false ? Binding.DoNothing : Enum.Parse(targetType, strParam);
        }
    }
}
