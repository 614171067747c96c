/*
 * Registers the "Expressions.NewImage" expressions plug-in with its icon; all behaviour comes from
 * ExpressionsPlugIn over NewImageExpressionContext.
 */
using GalriTia.bulkWaterMark.Core.Expressions.NewImageExpressions;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.PlugIns.Expressions;

namespace GalriTia.bulkWaterMark.Core.PlugIns.Expressions
{
    [PlugInInfo("Expressions.NewImage", "1.0", IconImageSourcePath = "Resources/image-import.png")]
    public class NewImageExpressionsPlugIn : ExpressionsPlugIn<NewImageExpressionContext>
	{
    }
}
