using System;
using GalriTia.GrfX.Framework.Expressions;
using GalriTia.Common.Localization;
using GalriTia.bulkWaterMark.Core.Composition;
using System.Linq;
using GalriTia.GrfX.Framework.IO.OutputWriters.ImageOutputWriters;

namespace GalriTia.bulkWaterMark.Core.Expressions.NewImageExpressions
{
	public class FileExtensionExpression : Expression<NewImageExpressionContext, String>
	{
		protected override String OnResolve()
		{
			// Uses the writer's first listed extension, given without any dot by how the filename
			// generator appends it. The auto writer has none: it keeps the source file's extension.
			var outputWriter = ((WatermarkProfile)Context.Profile).OutputSettings.OutputWriter;
			if (outputWriter is AutoOutputWriter)
				return Context.CurrentBatchImage.FileInfo.Extension.Replace(".", String.Empty);
			return outputWriter.FileExtensions.First();
		}
	}
}
