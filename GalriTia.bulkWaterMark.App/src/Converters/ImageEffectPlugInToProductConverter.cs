/*
 * Finds, for a multi-binding, the effect that belongs to a given plug-in: the first bound value is
 * the plug-in, the second the collection of effects. Converting back throws NotSupportedException.
 */
namespace GalriTia.bulkWaterMark.App.Converters
{
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;

    using GrfX.Framework.PlugIns.Interfaces;
    using GrfX.ImageFX;

    public class ImageEffectPlugInToProductConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var currentPlugIn = values[0] as IImageEffectPlugIn;
            var imageEffects = values[1] as ObservableCollection<ImageEffectBase>;
            if (currentPlugIn == null || imageEffects == null)
            {
                return null;
            }

            // Runtime types are compared exactly, so an effect whose type only derives from
            // FactoryType is not found. No match, like a null or wrong-typed input, yields null.
            return imageEffects.FirstOrDefault(i => i.GetType() == currentPlugIn.FactoryType);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
