/*
 * Resolves to the source file's extension as FileInfo gives it, with the leading dot, for example
 * ".jpg".
 */
using System;
using System.IO;
using GalriTia.Common.Localization;
using GalriTia.GrfX.Framework.Expressions;

namespace GalriTia.bulkWaterMark.Core.Expressions.OriginalImageExpressions
{
	public class FileExtensionExpression : Expression<OriginalImageExpressionContext, String>
	{
		protected override String OnResolve()
		{
			var fi = Context.CurrentBatchImage.FileInfo;
			return fi.Extension;
		}
	}
}
