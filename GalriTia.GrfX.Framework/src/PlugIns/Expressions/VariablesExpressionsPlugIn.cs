/*
 * Registers VariablesExpressionContext as the expression plug-in "Expressions.Variables", with a
 * variables icon resource.
 */
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;
using GalriTia.GrfX.Framework.Expressions;

namespace GalriTia.GrfX.Framework.PlugIns.Expressions
{
    [PlugInInfo("Expressions.Variables", "1.0", IconImageSourcePath = "Resources/variables.png")]
    public class VariablesExpressionsPlugIn : ExpressionsPlugIn<VariablesExpressionContext>
    { }
}
