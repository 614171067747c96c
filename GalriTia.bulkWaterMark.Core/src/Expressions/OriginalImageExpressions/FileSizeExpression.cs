/*
 * Resolves to the source file's length in bytes, written as digits by Int64.ToString with no
 * format.
 */
using System;
using System.IO;
using GalriTia.Common.Localization;
using GalriTia.GrfX.Framework.Expressions;

namespace GalriTia.bulkWaterMark.Core.Expressions.OriginalImageExpressions
{
	public class FileSizeExpression : Expression<OriginalImageExpressionContext, String>
	{
		protected override String OnResolve()
		{
			var fi = Context.CurrentBatchImage.FileInfo;
			return fi.Length.ToString();
		}
	}
}
