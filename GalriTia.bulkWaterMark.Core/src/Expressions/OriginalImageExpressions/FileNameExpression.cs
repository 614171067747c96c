/*
 * Resolves to the source file's name with its extension and without its folder, taken from
 * FileInfo.
 */
using System;
using System.IO;
using GalriTia.Common.Localization;
using GalriTia.GrfX.Framework.Expressions;

namespace GalriTia.bulkWaterMark.Core.Expressions.OriginalImageExpressions
{
	public class FileNameExpression : Expression<OriginalImageExpressionContext, String>
	{
		protected override String OnResolve()
		{
			var fi = Context.CurrentBatchImage.FileInfo;
			return fi.Name;
		}
	}
}
