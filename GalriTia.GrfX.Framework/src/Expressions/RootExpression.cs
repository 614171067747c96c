/*
 * Computes the n-th root of a number as a double, defaulting to the square root when no exponent
 * is given.
 */
namespace GalriTia.GrfX.Framework.Expressions
{
    [ExpressionParameter(Index = 1, Name = ParameterNumber, IsMandatory = true, Type = ExpressionParameterType.Number)]
    [ExpressionParameter(Index = 2, Name = ParameterExponent, IsMandatory = false, Type = ExpressionParameterType.Number)]
    public class RootExpression : Expression<MathExpressionContext, double>
    {
        #region Constants

        public const string ParameterNumber = "Number";
        public const string ParameterExponent = "Exponent";

        #endregion Constants

        #region Overrides

        protected override double OnResolve()
        {
            double number = GetParameterValue<double>(ParameterNumber);
            // The literal 2 converts to double, so the default is a square root.
            double exponent = HasParameterValue(ParameterExponent) ? GetParameterValue<double>(ParameterExponent) : 2;

            // Since exponent is double, 1 / exponent is double division: 27 with exponent 3 gives
            // 27^(1/3), about 3, and a negative number gives NaN.
            return System.Math.Pow(number, 1 / exponent);
        }
        #endregion Overrides
    }
}
