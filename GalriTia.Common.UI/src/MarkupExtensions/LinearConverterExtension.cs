using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace GalriTia.Common.UI.MarkupExtensions
{
    /// <summary>
    /// Applies Y = M*X + B from source to target and the inverse on the way back.
    /// </summary>
    public class LinearConverterExtension : MarkupExtension, IValueConverter
    {
        public LinearConverterExtension()
        {
            M = 1;
            B = 0;
        }
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        /// <summary>
        /// Y = MX + B
        /// </summary>
        public double M { get; set; }
        public double B { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed int, or the unboxing cast throws.
            return M*(int) value + B;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An M whose magnitude is below the threshold counts as zero, because there is no
            // inverse. The incoming value must be a boxed double.
            if (NearZero(M))
                throw new DivideByZeroException("Division by zero is not allowed.");
            return ((double) value - B)/M;
        }

        private bool NearZero(double value)
        {
            return (Math.Abs(value) < 2.22044604925031E-15)? true : false;
        }
    }
}
