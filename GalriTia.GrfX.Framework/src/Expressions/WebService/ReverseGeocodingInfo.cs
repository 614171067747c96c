/*
 * Reverse geocoding result adding attribution entries and the resolved address to the inherited
 * response state.
 */
namespace GalriTia.GrfX.Framework.Expressions.WebService
{
    using System.Collections.Generic;

    public class ReverseGeocodingInfo : ExpressionResponse
    {
        #region Properties

        public List<Attribution> Attribution { get; set; }

        public Address Address { get; set; }
        #endregion Properties
    }
}
