/*
 * Resolves to the generated output filename, without its folder, for the current image;
 * FilenameGenerator applies the profile's rename mask and output extension.
 */
using System;
using GalriTia.GrfX.Framework.Expressions;
using GalriTia.Common.Localization;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.bulkWaterMark.Core.Generators;

namespace GalriTia.bulkWaterMark.Core.Expressions.NewImageExpressions
{
	public class FileNameExpression : Expression<NewImageExpressionContext, String>
	{
		protected override String OnResolve()
		{
			return FilenameGenerator.GenerateFilename((WatermarkProfile)Context.Profile, Context.CurrentBatchImage);
		}
	}
}
