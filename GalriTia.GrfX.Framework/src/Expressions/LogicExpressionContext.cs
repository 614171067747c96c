/*
 * Empty context grouping the comparison expressions, localized under Expressions.Logic.
 */
namespace GalriTia.GrfX.Framework.Expressions
{
    using GalriTia.Common.Localization;

    [LocalizedObject("Expressions.Logic")]
    public class LogicExpressionContext : ExpressionContext
    {
    }
}
