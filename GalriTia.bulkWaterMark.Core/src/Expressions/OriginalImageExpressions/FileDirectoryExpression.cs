/*
 * Resolves to the full path of the folder holding the current batch image's source file, as read
 * from its FileInfo.
 */
using System;
using System.IO;
using GalriTia.Common.Localization;
using GalriTia.GrfX.Framework.Expressions;

namespace GalriTia.bulkWaterMark.Core.Expressions.OriginalImageExpressions
{
	[LocalizedObject("Expressions.OriginalImage.FileDirectoryExpression")]
	public class FileDirectoryExpression : Expression<OriginalImageExpressionContext, String>
	{
		protected override String OnResolve()
		{
			var fi = Context.CurrentBatchImage.FileInfo;
			return fi.DirectoryName;
		}
	}
}
