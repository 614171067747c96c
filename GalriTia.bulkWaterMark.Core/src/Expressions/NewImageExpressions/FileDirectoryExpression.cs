/*
 * Resolves to the folder the watermarked output is written to, using
 * FilenameGenerator.GetOutputPath with the profile and the current batch image, so it matches the
 * generator's real output location.
 */
using System;
using GalriTia.GrfX.Framework.Expressions;
using GalriTia.Common.Localization;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.bulkWaterMark.Core.Generators;

namespace GalriTia.bulkWaterMark.Core.Expressions.NewImageExpressions
{
	[LocalizedObject("Expressions.NewImage.FileDirectoryExpression")]
	public class FileDirectoryExpression : Expression<NewImageExpressionContext, String>
	{
		protected override String OnResolve()
		{
			return FilenameGenerator.GetOutputPath((WatermarkProfile)Context.Profile, Context.CurrentBatchImage);
		}
	}
}
