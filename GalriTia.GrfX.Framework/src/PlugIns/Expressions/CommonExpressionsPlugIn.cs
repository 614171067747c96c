/*
 * Registers the expressions of CommonExpressionContext as plug-in "Expressions.Common", version
 * 1.0, with an icon.
 */
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.Expressions;

namespace GalriTia.GrfX.Framework.PlugIns.Expressions
{
    [PlugInInfo("Expressions.Common", "1.0", IconImageSourcePath = "Resources/expression.png")]
    public class CommonExpressionsPlugIn : ExpressionsPlugIn<CommonExpressionContext>
    {
    }
}
