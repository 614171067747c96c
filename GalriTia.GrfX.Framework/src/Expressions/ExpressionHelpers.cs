using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using System;
using System.Globalization;
using System.Linq;

namespace GalriTia.GrfX.Framework.Expressions
{
  /// <summary>
  /// Helper class for expressions.
  /// </summary>
  public static class ExpressionHelpers
  {
    #region Methods
    /// <summary>
    /// Tries to parse the specified ISO language or locale code into a <see cref="CultureInfo"/>.
    /// On Windows, a list Windows Language Code Identifiers (LCIDs) can be found <a href="http://msdn.microsoft.com/en-us/library/cc233965(v=PROT.10).aspx">here</a>.
    /// Languages codes (e.g. "en", "de", etc.) can be found <a href="http://en.wikipedia.org/wiki/List_of_ISO_639-1_codes">here</a>.
    /// </summary>
    /// <param name="isoCode">Language code.</param>
    /// <exception cref="ExpressionException">Throws an expression exception of the exception type <see cref="ExpressionExceptionType.Error"/> if the specified language does not exist.</exception>
    public static CultureInfo ParseCultureInfo(string isoCode)
    {
      // Only specific and installed Win32 cultures are searched, so neutral codes such as a bare
      // language without region may find no match and throw.
      CultureInfo[] infos = CultureInfo.GetCultures(CultureTypes.SpecificCultures | CultureTypes.InstalledWin32Cultures);

      // The code is matched against the full culture name with case ignored, so "EN-us" and
      // "en-US" resolve alike; a null code matches nothing and ends in the exception below.
      CultureInfo info = infos.FirstOrDefault(i => i.Name.Equals(isoCode, StringComparison.OrdinalIgnoreCase));
      if (info == null)
      {
        // The unknown code is passed to the localized message so the user sees which value failed.
        string translation = Singleton<LocalizationHelper>.Instance.ResolveLocalization("GrfX", "Expressions.Exceptions.CultureInfo", isoCode);
        throw new ExpressionException(translation, ExpressionExceptionType.Error);
      }
      return info;
    }
    #endregion
  }
}
