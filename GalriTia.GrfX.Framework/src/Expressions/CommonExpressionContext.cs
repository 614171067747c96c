/*
 * Empty context grouping the date and prompt-variable expressions, localized under
 * Expressions.Common.
 */
namespace GalriTia.GrfX.Framework.Expressions
{
    using GalriTia.Common.Localization;

    [LocalizedObject("Expressions.Common")]
    public class CommonExpressionContext : ExpressionContext
    {
    }
}
