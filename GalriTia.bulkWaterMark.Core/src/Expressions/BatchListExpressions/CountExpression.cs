/*
 * Resolves to the number of images in the batch list context, or 0 when the context holds no image
 * array.
 */
using GalriTia.Common.Localization;
using System;
using GalriTia.GrfX.Framework.Expressions;

namespace GalriTia.bulkWaterMark.Core.Expressions.BatchListExpressions
{
	[LocalizedObject("Expressions.BatchList.CountExpression")]
	public class CountExpression : Expression<BatchListExpressionContext, Int32>
	{
		protected override Int32 OnResolve()
		{
			if (Context.BatchImages == null)
				return 0;

			return Context.BatchImages.Length;
		}
	}
}
