/*
 * Adds numbers for the math context: the mandatory first summand plus the sum of every value given
 * to the multi-value parameter.
 */
namespace GalriTia.GrfX.Framework.Expressions
{
    using System.Linq;

    [ExpressionParameter(Index = 1, Name = ParameterSummand, IsMandatory = true, Type = ExpressionParameterType.Number)]
    [ExpressionParameter(Index = 2, Name = ParameterFurtherSummands, IsMandatory = true, Type = ExpressionParameterType.Number, SupportsMultipleValues = true)]
    public class AddExpression : Expression<MathExpressionContext, double>
    {
        public const string ParameterSummand = "Summand";
        public const string ParameterFurtherSummands = "FurtherSummands";

        protected override double OnResolve()
        {
            // With Summand 2 and further values 3 and 4 this gives 2 + (3 + 4) = 9; an empty
            // further list sums to 0.
            return GetParameterValue<double>(ParameterSummand) +
                   GetMultiValueParameter<double>(ParameterFurtherSummands).Sum();
        }
    }
}
