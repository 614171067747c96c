using System;
using GalriTia.GrfX.Framework.Expressions;
using GalriTia.Common.Localization;
using GalriTia.Common.Localization.Localizable;
using GalriTia.bulkWaterMark.Core.Composition;
using System.Linq;

namespace GalriTia.bulkWaterMark.Core.Expressions.NewImageExpressions
{
	public class FileExtensionExpression : Expression<NewImageExpressionContext, String>
	{
		protected override String OnResolve()
		{
			// Uses the writer's first listed extension, given without any dot by how the filename
			// generator appends it.
			return ((WatermarkProfile)Context.Profile).OutputSettings.OutputWriter.FileExtensions.First();
		}
	}
}
