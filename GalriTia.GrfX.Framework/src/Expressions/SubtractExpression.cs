/*
 * Subtracts from the mandatory first number the sum of every value given to the multi-value
 * parameter.
 */
namespace GalriTia.GrfX.Framework.Expressions
{
    using System.Linq;

    [ExpressionParameter(Index = 1, Name = ParameterSubtrahend, IsMandatory = true, Type = ExpressionParameterType.Number)]
    [ExpressionParameter(Index = 2, Name = ParameterFurtherSubtrahends, IsMandatory = true, Type = ExpressionParameterType.Number, SupportsMultipleValues = true)]
    public class SubtractExpression : Expression<MathExpressionContext, double>
    {
        #region Constants

        public const string ParameterSubtrahend = "Subtrahend";
        public const string ParameterFurtherSubtrahends = "FurtherSubtrahends";

        #endregion Constants

        #region Overrides

        protected override double OnResolve()
        {
            // The further values are summed first and subtracted once: 10 - (3 + 2) = 5, the same
            // as 10 - 3 - 2, and an empty list leaves the first value unchanged.
            return GetParameterValue<double>(ParameterSubtrahend) -
                   GetMultiValueParameter<double>(ParameterFurtherSubtrahends).Sum();
        }

        #endregion Overrides
    }
}
