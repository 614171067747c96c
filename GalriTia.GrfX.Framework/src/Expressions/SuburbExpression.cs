/*
 * Returns the suburb from a reverse geocoding response's address.
 */
namespace GalriTia.GrfX.Framework.Expressions
{
    using WebService;

    public class SuburbExpression : GeoExpression
    {
        protected override string OnResolve(ReverseGeocodingInfo response)
        {
            return response.Address.Suburb;
        }
    }
}
