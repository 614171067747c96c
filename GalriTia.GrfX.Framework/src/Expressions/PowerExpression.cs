/*
 * Raises the mandatory number to the mandatory exponent as doubles.
 */
namespace GalriTia.GrfX.Framework.Expressions
{
    [ExpressionParameter(Index = 1, Name = ParameterNumber, IsMandatory = true, Type = ExpressionParameterType.Number)]
    [ExpressionParameter(Index = 2, Name = ParameterExponent, IsMandatory = true, Type = ExpressionParameterType.Number)]
    public class PowerExpression : Expression<MathExpressionContext, double>
    {
        #region Constants

        public const string ParameterNumber = "Number";
        public const string ParameterExponent = "Exponent";

        #endregion Constants

        #region Overrides

        protected override double OnResolve()
        {
            double number = GetParameterValue<double>(ParameterNumber);
            double exponent = GetParameterValue<double>(ParameterExponent);

            // Math.Pow follows IEEE rules: 2 and 10 give 1024, a negative base with a fractional
            // exponent such as -8 and 0.5 gives NaN, and 0 with -1 gives infinity.
            return System.Math.Pow(number, exponent);
        }
        #endregion Overrides
    }
}
