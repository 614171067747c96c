/*
 * Compares two values as text and returns the ResultTrue text when they differ, otherwise the
 * optional ResultFalse text or an empty string.
 */
namespace GalriTia.GrfX.Framework.Expressions
{
    [ExpressionParameter(Index = 1, Name = ParameterCompareLeft, IsMandatory = true, Type = ExpressionParameterType.Any)]
    [ExpressionParameter(Index = 2, Name = ParameterCompareRight, IsMandatory = true, Type = ExpressionParameterType.Any)]
    [ExpressionParameter(Index = 3, Name = ParameterResultTrue, IsMandatory = true, Type = ExpressionParameterType.Any)]
    [ExpressionParameter(Index = 4, Name = ParameterResultFalse, IsMandatory = false, Type = ExpressionParameterType.Any)]
    public class IfNotExpression : Expression<LogicExpressionContext, string>
    {
        #region Constants

        public const string ParameterCompareLeft = "CompareLeft";
        public const string ParameterCompareRight = "CompareRight";
        public const string ParameterResultTrue = "ResultTrue";
        public const string ParameterResultFalse = "ResultFalse";

        #endregion Constants

        #region Overrides

        /// <summary>
        /// The test is string !=, ordinal and case-sensitive, so "a" against "A" counts as
        /// different and yields ResultTrue, while identical text goes to the false branch.
        /// </summary>
        protected override string OnResolve()
        {
            // yeah I know, could be written in one line, but this way is much better readable and clean, isn't it?
            if (this.GetParameterValueAsString(ParameterCompareLeft) != this.GetParameterValueAsString(ParameterCompareRight))
            {
                // Only the selected branch's parameter is read.
                return this.GetParameterValueAsString(ParameterResultTrue);
            }
            else
            {
                // Without a fourth argument matching values yield string.Empty instead of reading
                // the missing parameter.
                return HasParameterValue(ParameterResultFalse) ? GetParameterValueAsString(ParameterResultFalse) : string.Empty;
            }
        }
        #endregion Overrides
    }
}
