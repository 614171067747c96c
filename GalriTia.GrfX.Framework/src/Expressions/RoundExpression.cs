/*
 * Rounds a number to a whole value, or to the given count of decimal digits when the optional
 * second parameter is present.
 */
namespace GalriTia.GrfX.Framework.Expressions
{
    [ExpressionParameter(Index = 1, Name = ParameterNumber, IsMandatory = true, Type = ExpressionParameterType.Number)]
    [ExpressionParameter(Index = 2, Name = ParameterDigits, IsMandatory = false, Type = ExpressionParameterType.Number)]
    public class RoundExpression : Expression<MathExpressionContext, double>
    {
        #region Constants

        public const string ParameterNumber = "Number";
        public const string ParameterDigits = "Digits";

        #endregion Constants

        #region Overrides

        protected override double OnResolve()
        {
            double number = GetParameterValue<double>(ParameterNumber);
            // Math.Round defaults to banker's rounding, so 2.5 becomes 2 and 3.5 becomes 4; a
            // digit count outside 0 to 15 makes Math.Round throw ArgumentOutOfRangeException.
            return HasParameterValue(ParameterDigits) ? System.Math.Round(number, GetParameterValueAsInteger(ParameterDigits)) : System.Math.Round(number);
        }
        #endregion Overrides
    }
}
