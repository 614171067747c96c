/*
 * Produces a random whole number between From and To, both inclusive, returned as a double.
 */
namespace GalriTia.GrfX.Framework.Expressions
{
    [ExpressionParameter(Index = 1, Name = ParameterFrom, IsMandatory = true, Type = ExpressionParameterType.Number)]
    [ExpressionParameter(Index = 2, Name = ParameterTo, IsMandatory = true, Type = ExpressionParameterType.Number)]
    public class RandomExpression : Expression<MathExpressionContext, double>
    {
        #region Constants

        public const string ParameterFrom = "From";
        public const string ParameterTo = "To";

        #endregion Constants

        #region Overrides

        protected override double OnResolve()
        {
            int from = GetParameterValueAsInteger(ParameterFrom);
            int to = GetParameterValueAsInteger(ParameterTo);
            // Random.Next excludes its upper bound, so passing to + 1 makes To itself reachable:
            // From 1 and To 6 give a value from 1 through 6.
            return new System.Random().Next(from, to + 1);
        }
        #endregion Overrides
    }
}
