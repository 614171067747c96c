/*
 * WPF value converter that builds an expression button's tooltip from a dictionary of expression
 * exceptions keyed by property name, using the entry for its own PropertyName.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using GalriTia.GrfX.Framework.Expressions;

namespace GalriTia.GrfX.Framework.Converters
{
  public class ExpressionExceptionsConverter : IValueConverter
  {
    public string PropertyName { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (!(value is Dictionary<string, ExpressionException>))
      {
        return null;
      }

      var dictionary = value as Dictionary<string, ExpressionException>;
      ExpressionException exception;
      // An empty dictionary, a null PropertyName, or no entry for it gives the plain localized
      // tooltip.
      if (dictionary.Count == 0 || PropertyName == null || !dictionary.TryGetValue(PropertyName, out exception))
      {
        return Singleton<LocalizationHelper>.Instance.ResolveLocalization("GrfX", "ExpressionButtonToolTip");
      }

      var tooltip = Singleton<LocalizationHelper>.Instance.ResolveLocalization("GrfX", "ExpressionButtonErrorToolTip");

      var message = exception.Message;

      // An error yields the localized error tooltip, a line break, then the exception message.
      return string.Format("{0}{1}{2}", tooltip, Environment.NewLine, message);
    }

    /// <summary>
    /// One-way only: converting back always throws NotSupportedException.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
