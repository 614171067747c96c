/*
 * Resolves to the width in the batch image's OriginalSize as text; the generator compares this
 * size with the computed output size.
 */
using System;
using GalriTia.Common.Localization;
using GalriTia.GrfX.Framework.Expressions;

namespace GalriTia.bulkWaterMark.Core.Expressions.OriginalImageExpressions
{
	public class WidthExpression : Expression<OriginalImageExpressionContext, String>
	{
		protected override String OnResolve()
		{
			return Context.CurrentBatchImage.OriginalSize.Width.ToString();
		}
	}
}
