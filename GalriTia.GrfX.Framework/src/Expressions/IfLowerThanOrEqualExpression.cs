/*
 * Compares two numbers and returns the ResultTrue text when the left is lower than or equal to the
 * right, otherwise the optional ResultFalse text or an empty string.
 */
namespace GalriTia.GrfX.Framework.Expressions
{
    [ExpressionParameter(Index = 1, Name = ParameterCompareLeft, IsMandatory = true, Type = ExpressionParameterType.Number)]
    [ExpressionParameter(Index = 2, Name = ParameterCompareRight, IsMandatory = true, Type = ExpressionParameterType.Number)]
    [ExpressionParameter(Index = 3, Name = ParameterResultTrue, IsMandatory = true, Type = ExpressionParameterType.Any)]
    [ExpressionParameter(Index = 4, Name = ParameterResultFalse, IsMandatory = false, Type = ExpressionParameterType.Any)]
    public class IfLowerThanOrEqualExpression : Expression<LogicExpressionContext, string>
    {
        #region Constants

        public const string ParameterCompareLeft = "CompareLeft";
        public const string ParameterCompareRight = "CompareRight";
        public const string ParameterResultTrue = "ResultTrue";
        public const string ParameterResultFalse = "ResultFalse";

        #endregion Constants

        #region Overrides

        /// <summary>
        /// Operands are compared as doubles, so 5 against 5 selects ResultTrue here while
        /// IfLowerThanExpression would take the false branch.
        /// </summary>
        protected override string OnResolve()
        {
            // yeah I know, could be written in one line, but this way is much better readable and clean, isn't it?
            if (this.GetParameterValueAsDouble(ParameterCompareLeft) <= this.GetParameterValueAsDouble(ParameterCompareRight))
            {
                return this.GetParameterValueAsString(ParameterResultTrue);
            }
            else
            {
                // When no fourth argument is present the false case returns string.Empty rather
                // than reading the absent parameter.
                return HasParameterValue(ParameterResultFalse) ? GetParameterValueAsString(ParameterResultFalse) : string.Empty;
            }
        }
        #endregion Overrides
    }
}
