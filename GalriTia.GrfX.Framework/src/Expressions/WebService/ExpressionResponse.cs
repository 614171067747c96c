/*
 * Base response type carrying the state of a web service request.
 */
namespace GalriTia.GrfX.Framework.Expressions.WebService
{
    public class ExpressionResponse
    {
        #region Properties

        public ExpressionResponseState State { get; set; }
        #endregion Properties
    }
}
