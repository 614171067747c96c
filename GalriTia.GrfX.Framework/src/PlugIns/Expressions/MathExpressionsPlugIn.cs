/*
 * Registers MathExpressionContext as the expression plug-in "Expressions.Math", with a mathematics
 * icon resource.
 */
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;
using GalriTia.GrfX.Framework.Expressions;

namespace GalriTia.GrfX.Framework.PlugIns.Expressions
{
    [PlugInInfo("Expressions.Math", "1.0", IconImageSourcePath = "Resources/mathematics.png")]
    public class MathExpressionsPlugIn : ExpressionsPlugIn<MathExpressionContext>
    { }
}
