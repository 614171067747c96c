/*
 * Registers the expressions of LogicExpressionContext as plug-in "Expressions.Logic", version 1.0,
 * with an icon.
 */
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.Expressions;

namespace GalriTia.GrfX.Framework.PlugIns.Expressions
{
    [PlugInInfo("Expressions.Logic", "1.0", IconImageSourcePath = "Resources/logic.png")]
    public class LogicExpressionsPlugIn : ExpressionsPlugIn<LogicExpressionContext>
    {
    }
}
