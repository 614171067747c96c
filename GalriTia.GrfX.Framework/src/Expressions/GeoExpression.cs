using GalriTia.GrfX.Framework.Expressions.WebService;
using GalriTia.GrfX.Helpers;
using GalriTia.Common.Localization;
using GalriTia.Common.Base;

namespace GalriTia.GrfX.Framework.Expressions
{
  /// <summary>
  /// Base class for all expressions that uses geographic data.
  /// </summary>
  public abstract class GeoExpression : Expression<GeoExpressionContext, string>
  {
    #region Members
    /// <summary>
    /// Called when the value of the expression needs to be evaluated. The <see cref="ExpressionBase.Context"/> property has the appropriate context object.
    /// </summary>
    /// <returns>
    /// The string value of the expression.
    /// </returns>
    protected override string OnResolve()
    {
      // License errors are Info level, so a missing license is shown as a notice rather than an
      // error.
      if (!Singleton<LicenseHelper>.Instance.IsLicenseValid)
      {
        string translation = Singleton<LocalizationHelper>.Instance.ResolveLocalization("GrfX", "Expressions.ServiceNeedsLicense", Name);
        throw new ExpressionException(translation, ExpressionExceptionType.Info);
      }

      // The missing-GPS notice appears only while a profile editor is open and an image is
      // selected; otherwise the code falls through and returns null.
      if (!Context.HasMetadata && Context.Profile.ProfileEditorContext != null && Context.HasCurrentBatchImage)
        throw new ExpressionException(Singleton<LocalizationHelper>.Instance.ResolveLocalization("GrfX", "Expressions.Exceptions.Geo.NoExifValuesFound"), ExpressionExceptionType.Info);

      // No lookup result, such as when GPS tags are missing or coordinates repeat, resolves to
      // null.
      if (Context.ReverseGeocodingInfo == null)
        return null;

      // An illegal-license reply is turned into localized text and shown in place of the value.
      if (Context.ReverseGeocodingInfo.State == ExpressionResponseState.IllegalLicense)
      {
        return Singleton<LocalizationHelper>.Instance.ResolveLocalization("GrfX", "Expressions.ServiceHasFoundIllegalLicense", Name);
      }
      // The no-license and error results carry no address.
      if (Context.ReverseGeocodingInfo.State == ExpressionResponseState.NoLicense)
        throw new ExpressionException(Singleton<LocalizationHelper>.Instance.ResolveLocalization("GrfX", "Expressions.ServiceNeedsLicense", Name), ExpressionExceptionType.Info);
      if (Context.ReverseGeocodingInfo.Address == null)
        return null;
      return OnResolve(Context.ReverseGeocodingInfo);
    }
    /// <summary>
    /// When overriden in derived classes, called when the expression value is to be resolved. When this method is called, it has already been ensured that geo resolving web services are accessible.
    /// </summary>
    /// <param name="response">The response.</param>
    /// <returns>Resolved value.</returns>
    protected abstract string OnResolve(ReverseGeocodingInfo response);
    #endregion
  }
}
