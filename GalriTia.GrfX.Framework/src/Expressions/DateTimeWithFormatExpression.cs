/*
 * Formats the current local date and time with a format string taken from the mandatory text
 * parameter.
 */
namespace GalriTia.GrfX.Framework.Expressions
{
    using Composition;

    [ExpressionParameter(Index = 1, Name = ParameterFormat, IsMandatory = true, Type = ExpressionParameterType.Text)]
    public class DateTimeWithFormatExpression : Expression<CommonExpressionContext, string>
    {
        #region Constants

        public const string ParameterFormat = "ParameterFormat";

        #endregion Constants

        #region Overrides

        protected override string OnResolve()
        {
            // A pattern such as yyyy-MM-dd goes straight to DateTime.ToString, which takes month
            // names and separators from the current thread culture.
            return System.DateTime.Now.ToString(this.GetParameterValueAsString(ParameterFormat));
        }
        #endregion Overrides
    }
}
