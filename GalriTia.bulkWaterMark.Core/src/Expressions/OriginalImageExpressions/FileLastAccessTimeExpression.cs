/*
 * Resolves to the source file's last access time in local time, formatted with the current UI
 * culture, so the text follows the user's language settings.
 */
using System;
using System.IO;
using System.Globalization;
using GalriTia.Common.Localization;
using GalriTia.GrfX.Framework.Expressions;

namespace GalriTia.bulkWaterMark.Core.Expressions.OriginalImageExpressions
{
	public class FileLastAccessTimeExpression : Expression<OriginalImageExpressionContext, String>
	{
		protected override String OnResolve()
		{
			var fi = Context.CurrentBatchImage.FileInfo;
			return fi.LastAccessTime.ToString(CultureInfo.CurrentUICulture);
		}
	}
}
