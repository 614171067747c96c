/*
 * Registers the "Expressions.OriginalImage" expressions plug-in with its icon; all behaviour comes
 * from ExpressionsPlugIn over OriginalImageExpressionContext.
 */
using GalriTia.bulkWaterMark.Core.Expressions.OriginalImageExpressions;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.PlugIns.Expressions;

namespace GalriTia.bulkWaterMark.Core.PlugIns.Expressions
{
    [PlugInInfo("Expressions.OriginalImage", "1.0", IconImageSourcePath = "Resources/image-export.png")]
    public class OriginalImageExpressionsPlugIn : ExpressionsPlugIn<OriginalImageExpressionContext>
	{
	}
}
