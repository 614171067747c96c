/*
 * Empty context grouping the arithmetic expressions, localized under Expressions.Math.
 */
namespace GalriTia.GrfX.Framework.Expressions
{
    using GalriTia.Common.Localization;

    [LocalizedObject("Expressions.Math")]
    public class MathExpressionContext : ExpressionContext
    {
    }
}
