/*
 * Resolves to the current batch image's one-based position in the batch list, or 0 when there is
 * no list or no current image.
 */
using GalriTia.Common.Localization;
using System;
using System.Linq;
using GalriTia.GrfX.Framework.Expressions;

namespace GalriTia.bulkWaterMark.Core.Expressions.BatchListExpressions
{
	[LocalizedObject("Expressions.BatchList.GetCurrentImageIndexExpression")]
	public class GetCurrentImageIndexExpression : Expression<BatchListExpressionContext, Int32>
	{
		protected override Int32 OnResolve()
		{
			if (Context.BatchImages == null || !Context.HasCurrentBatchImage)
				return 0;

			// The image is matched by filename, and Single throws unless exactly one entry has
			// that name.
			var current = Context.BatchImages.Single(b => b.Filename == Context.CurrentBatchImage.Filename);

			return Array.IndexOf(Context.BatchImages, current) + 1;
		}
	}
}
