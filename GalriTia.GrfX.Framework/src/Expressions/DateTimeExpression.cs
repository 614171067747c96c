/*
 * Returns the current local date and time as text in the current UI culture's default pattern.
 */
namespace GalriTia.GrfX.Framework.Expressions
{
    using System.Globalization;

    public class DateTimeExpression : Expression<CommonExpressionContext, string>
    {
        protected override string OnResolve()
        {
            return System.DateTime.Now.ToString(CultureInfo.CurrentUICulture);
        }
    }
}
