/*
 * Resolves to the computed output width as text through GeneratorHelpers.GetBatchImageSize; the
 * written image keeps its size instead when the generator's enlarge or shrink settings skip
 * resizing.
 */
using System;
using GalriTia.GrfX.Framework.Expressions;
using GalriTia.Common.Localization;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.bulkWaterMark.Core.Generators;

namespace GalriTia.bulkWaterMark.Core.Expressions.NewImageExpressions
{
	public class WidthExpression : Expression<NewImageExpressionContext, String>
	{
		protected override String OnResolve()
		{
			return GeneratorHelpers.GetBatchImageSize((WatermarkProfile)Context.Profile, Context.CurrentBatchImage).Width.ToString();
		}
	}
}
