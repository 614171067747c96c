/*
 * Name and URL pair carried in the attribution list of a reverse geocoding response.
 */
namespace GalriTia.GrfX.Framework.Expressions.WebService
{
    public class Attribution
    {
        #region Properties

        public string Name { get; set; }

        public string Url { get; set; }
        #endregion Properties
    }
}
