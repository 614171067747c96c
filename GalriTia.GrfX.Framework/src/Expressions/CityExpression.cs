using GalriTia.GrfX.Framework.Expressions.WebService;
using GalriTia.Common.Localization;

namespace GalriTia.GrfX.Framework.Expressions
{
  /// <summary>
  /// Evaluates a <see cref="GeoExpressionContext"/> and returns the city of where the image was taken.
  /// </summary>
  public class CityExpression : GeoExpression
  {
    #region Methods
    /// <summary>
    /// When overriden in derived classes, called when the expression value is to be resolved. When this method is called, it has already been ensured that geo resolving web services are accessible.
    /// </summary>
    /// <param name="response">The response.</param>
    /// <returns>
    /// Resolved value.
    /// </returns>
    protected override string OnResolve(ReverseGeocodingInfo response)
    {
      // Returns null if the service sent no city; throws if the response has no address.
      return response.Address.City;
    }
    #endregion
  }
}
