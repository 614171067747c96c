/*
 * Base for converters that decide by whether a value is null or empty. Subclasses supply Convert
 * and ConvertBack and call IsNullOrEmpty, whose answer is already flipped when Inverse is true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

namespace GalriTia.Common.UI.Converters
{
    public abstract class NullOrEmptyConverterBase : IValueConverter
    {
        public bool Inverse { get; set; }

        public abstract object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);

        public abstract object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);

        /// <summary>
        /// The checks run from cheapest up: null, empty string, empty ICollection, then any other
        /// IEnumerable, which is enumerated fully into an array. Non-enumerable values such as 5
        /// count as not empty. Example: with Inverse true, an empty list gives false.
        /// </summary>
        protected bool IsNullOrEmpty(object value)
        {
            if (value == null)
            {
                return GetFinalResult(true);
            }

            // A non-empty string goes on to the IEnumerable check, which finds its characters and
            // so reports not empty.
            var str = value as string;
            if (str != null && string.IsNullOrEmpty(str))
            {
                return GetFinalResult(true);
            }

            var collection = value as ICollection;
            if (collection != null && collection.Count == 0)
            {
                return GetFinalResult(true);
            }

            var enumerable = value as IEnumerable;
            if (enumerable != null && enumerable.OfType<object>().ToArray().Any() == false)
            {
                return GetFinalResult(true);
            }

            return GetFinalResult(false);
        }

        private bool GetFinalResult(bool preResult)
        {
            if (Inverse == false)
            {
                return preResult;
            }
            return preResult == false;
        }
    }
}
