/*
 * Resolves to the absolute path of the current batch image's source file, as given by its
 * FileInfo.
 */
using System;
using System.IO;
using GalriTia.Common.Localization;
using GalriTia.GrfX.Framework.Expressions;

namespace GalriTia.bulkWaterMark.Core.Expressions.OriginalImageExpressions
{
	public class FileFullNameExpression : Expression<OriginalImageExpressionContext, String>
	{
		protected override String OnResolve()
		{
			var fi = Context.CurrentBatchImage.FileInfo;
			return fi.FullName;
		}
	}
}
