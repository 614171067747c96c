/*
 * Returns the road name from a reverse geocoding response's address.
 */
namespace GalriTia.GrfX.Framework.Expressions
{
    using WebService;

    public class RoadExpression : GeoExpression
    {
        protected override string OnResolve(ReverseGeocodingInfo response)
        {
            return response.Address.Road;
        }
    }
}
