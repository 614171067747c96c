/*
 * Resolves to the height in the batch image's OriginalSize as text; the generator compares this
 * size with the computed output size.
 */
using System;
using GalriTia.Common.Localization;
using GalriTia.GrfX.Framework.Expressions;

namespace GalriTia.bulkWaterMark.Core.Expressions.OriginalImageExpressions
{
	public class HeightExpression : Expression<OriginalImageExpressionContext, String>
	{
		protected override String OnResolve()
		{
			return Context.CurrentBatchImage.OriginalSize.Height.ToString();
		}
	}
}
