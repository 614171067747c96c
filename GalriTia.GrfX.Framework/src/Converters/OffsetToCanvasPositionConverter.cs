/*
 * Multi-value converter that maps a 0–1 offset to a horizontal position along a track and back.
 * The usable length is the track width minus the thumb width.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace GalriTia.GrfX.Framework.Converters
{
    public class OffsetToCanvasPositionConverter : IMultiValueConverter
    {
        /// <summary>
        /// Both widths are stored by Convert and reused by ConvertBack, so ConvertBack depends on
        /// Convert having run earlier on the same instance.
        /// </summary>
        private double _colorGradientSliderWidth;
        private double _thumbWidth;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            _colorGradientSliderWidth = (double)values[0];
            _thumbWidth = (double)values[1];
            var offset = (double)values[2];

            if (_colorGradientSliderWidth == 0)
            {
                return 0d;
            }

            // Example: width 200, thumb 10, offset 0.5 gives 0.5 × 190 = 95.
            return offset * (_colorGradientSliderWidth - _thumbWidth);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // A zero position or an unmeasured track maps to offset 0, and the two width sources
            // are left untouched through DoNothing.
            if ((double)value == 0 || _colorGradientSliderWidth == 0)
            {
                return new object[] { Binding.DoNothing, Binding.DoNothing, 0d };
            }

            // This inverts Convert, so 95 / 190 gives back offset 0.5.
            return new object[] { Binding.DoNothing, Binding.DoNothing, 1 / (_colorGradientSliderWidth - _thumbWidth) * (double)value };
        }
    }
}
