/*
 * Registers the expressions of ExifExpressionContext as plug-in "Expressions.Exif", version 1.0,
 * with a tag icon.
 */
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.Expressions;
using GalriTia.GrfX.Framework.Expressions.ExifExpressions;

namespace GalriTia.GrfX.Framework.PlugIns.Expressions
{
    [PlugInInfo("Expressions.Exif", "1.0", IconImageSourcePath = "Resources/tag.png")]
    public class ExifExpressionsPlugIn : ExpressionsPlugIn<ExifExpressionContext>
    {
    }
}
