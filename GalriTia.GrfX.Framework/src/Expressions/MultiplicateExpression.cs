/*
 * Multiplies the two mandatory numbers as doubles for the math context.
 */
namespace GalriTia.GrfX.Framework.Expressions
{
    [ExpressionParameter(Index = 1, Name = ParameterLeftMutliplicator, IsMandatory = true, Type = ExpressionParameterType.Number)]
    [ExpressionParameter(Index = 2, Name = ParameterRightMutliplicator, IsMandatory = true, Type = ExpressionParameterType.Number)]
    public class MultiplicateExpression : Expression<MathExpressionContext, double>
    {
        #region Constants

        public const string ParameterLeftMutliplicator = "LeftMutliplicator";
        public const string ParameterRightMutliplicator = "RightMutliplicator";

        #endregion Constants

        #region Overrides

        protected override double OnResolve()
        {
            // Double multiplication does not throw on overflow: 1e200 * 1e200 gives positive
            // infinity, and any NaN operand gives NaN.
            return GetParameterValue<double>(ParameterLeftMutliplicator) * GetParameterValue<double>(ParameterRightMutliplicator);
        }
        #endregion Overrides
    }
}
