using GalriTia.GrfX.Framework.Expressions.WebService;

namespace GalriTia.GrfX.Framework.Expressions
{
  /// <summary>
  /// Evaluates a <see cref="GeoExpressionContext"/> and returns the postal zip code of where the image was taken.
  /// </summary>
  public class PostCodeExpression : GeoExpression
  {
    #region Methods
    /// <summary>
    /// When overriden in derived classes, called when the expression value is to be resolved. When this method is called, it has already been ensured that geo resolving web services are accessible.
    /// </summary>
    /// <param name="response">The response.</param>
    protected override string OnResolve(ReverseGeocodingInfo response)
    {
      // Gives the postcode as the service returns it; may be null when the service has none.
      return response.Address.PostCode;
    }
    #endregion
  }
}
