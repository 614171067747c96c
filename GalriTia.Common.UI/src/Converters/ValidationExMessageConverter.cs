/*
 * Turns a WPF ValidationError into the text shown to the user. Errors from rules other than
 * DataErrorValidationRule get one fixed localized message, looked up with the two configured
 * properties. Data-error messages come back with their severity markers removed, and a missing or
 * empty message yields null.
 */
using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace GalriTia.Common.UI.Converters
{
    public class ValidationExMessageConverter : IValueConverter
    {
        public string LocalizationModule { get; set; }

        public string IsRequiredLocalizationId { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ValidationError validationError = value as ValidationError;
            if (validationError == null)
            {
                return null;
            }

            if (!(validationError.RuleInError is DataErrorValidationRule))
            {
                return Singleton<LocalizationHelper>.Instance.ResolveLocalization(this.LocalizationModule, this.IsRequiredLocalizationId);
            }

            string message = validationError.ErrorContent as string;
            if (string.IsNullOrEmpty(message))
            {
                return null;
            }

            // Markers are removed anywhere in the text, e.g. "Too long[WARNING]" becomes "Too
            // long"; the severity converter reads the same markers to pick the severity.
            return message.Replace("[WARNING]", string.Empty).Replace("[INFO]", string.Empty);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
