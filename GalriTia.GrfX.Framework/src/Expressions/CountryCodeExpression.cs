using GalriTia.GrfX.Framework.Expressions.WebService;

namespace GalriTia.GrfX.Framework.Expressions
{
  /// <summary>
  /// Evaluates a <see cref="GeoExpressionContext"/> and returns the country code of where the image was taken.
  /// </summary>
  public class CountryCodeExpression : GeoExpression
  {
    #region Methods
    /// <summary>
    /// When overriden in derived classes, called when the expression value is to be resolved. When this method is called, it has already been ensured that geo resolving web services are accessible.
    /// </summary>
    /// <param name="response">The response.</param>
    protected override string OnResolve(ReverseGeocodingInfo response)
    {
      // Gives the code as the service returns it, with no change of case or format.
      return response.Address.CountryCode;
    }
    #endregion
  }
}
