/*
 * Groups expressions about the source image under the "Expressions.OriginalImage" localization
 * key.
 */
using GalriTia.Common.Localization;
using GalriTia.GrfX.Framework.Expressions;

namespace GalriTia.bulkWaterMark.Core.Expressions.OriginalImageExpressions
{
	[LocalizedObject("Expressions.OriginalImage")]
	public class OriginalImageExpressionContext : ExpressionContext
	{
	}
}
