/*
 * Groups expressions about the image being generated under the "Expressions.NewImage" localization
 * key.
 */
using GalriTia.Common.Localization;
using GalriTia.GrfX.Framework.Expressions;

namespace GalriTia.bulkWaterMark.Core.Expressions.NewImageExpressions
{
	[LocalizedObject("Expressions.NewImage")]
	public class NewImageExpressionContext : ExpressionContext
	{
	}
}
