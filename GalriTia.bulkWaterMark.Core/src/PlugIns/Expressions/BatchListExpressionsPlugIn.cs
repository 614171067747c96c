/*
 * Registers the "Expressions.BatchList" expressions plug-in with its icon; all behaviour comes
 * from ExpressionsPlugIn over BatchListExpressionContext.
 */
using GalriTia.bulkWaterMark.Core.Expressions.BatchListExpressions;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.PlugIns.Expressions;

namespace GalriTia.bulkWaterMark.Core.PlugIns.Expressions
{
    [PlugInInfo("Expressions.BatchList", "1.0", IconImageSourcePath = "Resources/images-stack.png")]
    public class BatchListExpressionsPlugIn : ExpressionsPlugIn<BatchListExpressionContext>
	{
	}
}
