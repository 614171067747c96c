/*
 * Converts System.Drawing colors to WPF solid brushes and back for data binding, copying the
 * alpha, red, green and blue channels unchanged; a value of any other type gives UnsetValue. For
 * example, A=128, R=255, G=0, B=0 becomes a brush with those same four bytes.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

using SWM = System.Windows.Media;

namespace GalriTia.bulkWaterMark.App.Converters {
	public class ColorToBrushConverter : IValueConverter {
		#region IValueConverter Members

		public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			// A boxed System.Drawing.Color unboxes into the nullable type; any other object, or
			// null, gives null.
			var colorValue = value as System.Drawing.Color?;

			if (colorValue == null) {
				return System.Windows.DependencyProperty.UnsetValue;
			}

			var color = new SWM.Color {
			                          	A = colorValue.Value.A,
			                          	R = colorValue.Value.R,
			                          	G = colorValue.Value.G,
			                          	B = colorValue.Value.B
			                          };

			return new SolidColorBrush(color);
		}

		public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			var brush = value as SolidColorBrush;
			if (brush == null) {
				return System.Windows.DependencyProperty.UnsetValue;
			}

			var color = brush.Color;
			// Only SolidColorBrush values are converted back; other brushes were already rejected
			// above and give UnsetValue.
			return System.Drawing.Color.FromArgb(color.A, brush.Color.R, brush.Color.G, brush.Color.B);
		}

		#endregion
	}
}
