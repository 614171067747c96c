/*
 * Maps a WPF ValidationError to a ValidationSeverity using the same branches as the message
 * converter, so the text and its severity agree. Non data-error rules count as Error; a data-error
 * message is Warning or Info only when it ends with the matching marker, otherwise Error.
 */
using GalriTia.Common.Base;
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace GalriTia.Common.UI.Converters
{
    public class ValidationExSeverityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ValidationError validationError = value as ValidationError;
            if (validationError == null)
            {
                return null;
            }

            if (!(validationError.RuleInError is DataErrorValidationRule))
            {
                return ValidationSeverity.Error;
            }

            string message = validationError.ErrorContent as string;
            if (string.IsNullOrEmpty(message))
            {
                return null;
            }

            // Only a suffix counts here: "[WARNING] Too long" is reported as Error, while the
            // message converter still strips the marker from it.
            if (message.EndsWith("[WARNING]"))
            {
                return ValidationSeverity.Warning;
            }

            if (message.EndsWith("[INFO]"))
            {
                return ValidationSeverity.Info;
            }

            return ValidationSeverity.Error;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
