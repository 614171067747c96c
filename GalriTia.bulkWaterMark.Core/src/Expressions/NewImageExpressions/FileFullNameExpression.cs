/*
 * Resolves to the full output path, folder plus generated filename, that the batch generator
 * writes for the current image, as computed by FilenameGenerator from the profile.
 */
using System;
using GalriTia.GrfX.Framework.Expressions;
using GalriTia.Common.Localization;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.bulkWaterMark.Core.Generators;

namespace GalriTia.bulkWaterMark.Core.Expressions.NewImageExpressions
{
	public class FileFullNameExpression : Expression<NewImageExpressionContext, String>
	{
		protected override String OnResolve()
		{
			return FilenameGenerator.GenerateFullFilename((WatermarkProfile)Context.Profile, Context.CurrentBatchImage);
		}
	}
}
