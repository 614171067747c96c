/*
 * Turns a bound string key into its localized text through the shared LocalizationHelper instance,
 * looked up within Module; the converter parameter is not used and converting back throws.
 */
using System;
using System.Windows.Data;
using GalriTia.Common.Base;
using GalriTia.Common.Localization;

namespace GalriTia.Common.UI.Converters
{
    public class LocalizationConverter : IValueConverter
    {
        public string Module { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not a string reaches ResolveLocalization as null.
            var str = value as string;
            return Singleton<LocalizationHelper>.Instance.ResolveLocalization(Module, str);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
