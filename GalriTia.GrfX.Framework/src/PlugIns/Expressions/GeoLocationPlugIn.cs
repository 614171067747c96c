/*
 * Registers GeoExpressionContext as the expression plug-in "Expressions.Geo", with an earth icon
 * resource.
 */
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;
using GalriTia.GrfX.Framework.Expressions;

namespace GalriTia.GrfX.Framework.PlugIns.Expressions
{
    [PlugInInfo("Expressions.Geo", "1.0", IconImageSourcePath = "Resources/earth.png")]
    public class GeoLocationPlugIn : ExpressionsPlugIn<GeoExpressionContext>
    { }
}
