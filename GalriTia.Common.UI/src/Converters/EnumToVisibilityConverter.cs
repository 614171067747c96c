/*
 * Shows an element only when a bound enum value is one of the ';'-separated names in the parameter
 * and hides it otherwise; the conversion is one-way.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace GalriTia.Common.UI.Converters
{
    public class EnumToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Chooses Collapsed, which frees layout space, over Hidden, which keeps it, for every
        /// non-visible result.
        /// </summary>
        public bool Collapse { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value hides the element before the parameter is checked, whereas an empty
            // parameter or an undefined enum value gives UnsetValue.
            if (value == null)
            {
                return Collapse ? Visibility.Collapsed : Visibility.Hidden;
            }

            var strParam = parameter as string;
            if (string.IsNullOrEmpty(strParam))
            {
                return DependencyProperty.UnsetValue;
            }

            if (Enum.IsDefined(value.GetType(), value) == false)
            {
                return DependencyProperty.UnsetValue;
            }

            string[] splittedParam = strParam.Split(new[] { ';' });
            // Example: value Edit with parameter "View;Edit" gives Visible; with "View" alone it
            // gives Hidden, or Collapsed when Collapse is true.
            var parameterValues = splittedParam.Select(splittedParameterString => Enum.Parse(value.GetType(), splittedParameterString));
            bool result = parameterValues.Contains(value);
            if (result)
            {
                return Visibility.Visible;
            }

            return Collapse ? Visibility.Collapsed : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
