/*
 * Divides the mandatory dividend by the mandatory divisor as doubles for the math context.
 */
namespace GalriTia.GrfX.Framework.Expressions
{
    [ExpressionParameter(Index = 1, Name = ParameterDividend, IsMandatory = true, Type = ExpressionParameterType.Number)]
    [ExpressionParameter(Index = 2, Name = ParameterDivisor, IsMandatory = true, Type = ExpressionParameterType.Number)]
    public class DevideExpression : Expression<MathExpressionContext, double>
    {
        #region Constants

        public const string ParameterDividend = "Dividend";
        public const string ParameterDivisor = "Divisor";

        #endregion Constants

        #region Overrides

        protected override double OnResolve()
        {
            // Both operands are double, so 7 / 2 gives 3.5, and a zero divisor gives positive or
            // negative infinity, or NaN for 0 / 0, instead of throwing.
            return GetParameterValue<double>(ParameterDividend) / GetParameterValue<double>(ParameterDivisor);
        }
        #endregion Overrides
    }
}
