/*
 * Turns an effect object into the text shown for it: the display name of the plug-in whose factory
 * type is the object's runtime type, else the bare type name, and an empty string for null.
 * Converting back is not supported.
 */
namespace GalriTia.bulkWaterMark.App.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using Common.Base;
    using Common.PlugIn;

    public class ImageEffectToNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            IPlugIn plugIn = Singleton<PlugInHelper>.Instance.GetPlugInFromFactoryType(value.GetType());
            if (plugIn != null)
            {
                return plugIn.DisplayName;
            }

            return value.GetType().Name;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
