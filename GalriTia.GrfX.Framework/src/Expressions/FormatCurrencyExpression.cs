/*
 * Formats a number as a currency string, using the culture named by the optional second parameter
 * or else the current culture.
 */
namespace GalriTia.GrfX.Framework.Expressions
{
    using System.Globalization;

    [ExpressionParameter(Index = 1, Name = ParameterNumber, IsMandatory = true, Type = ExpressionParameterType.Number)]
    [ExpressionParameter(Index = 2, Name = CultureInfo, IsMandatory = false, Type = ExpressionParameterType.Text)]
    public class FormatCurrencyExpression : Expression<MathExpressionContext, string>
    {
        #region Constants

        public const string ParameterNumber = "Number";
        /// <summary>
        /// Inside this class the simple name CultureInfo binds to this constant, not to the
        /// System.Globalization type, which is why the type is written fully qualified below.
        /// </summary>
        public const string CultureInfo = "CultureInfo";

        #endregion Constants

        #region Overrides

        protected override string OnResolve()
        {
            System.Globalization.CultureInfo cultureInfo = HasParameterValue(CultureInfo) ? ExpressionHelpers.ParseCultureInfo(this.GetParameterValueAsString(CultureInfo)) : System.Globalization.CultureInfo.CurrentCulture;
            // The C format takes the currency symbol, decimal digits and grouping from the chosen
            // culture, so 1234.5 with en-US becomes $1,234.50.
            return string.Format(cultureInfo, "{0:C}", this.GetParameterValue<double>(ParameterNumber));
        }
        #endregion Overrides
    }
}
