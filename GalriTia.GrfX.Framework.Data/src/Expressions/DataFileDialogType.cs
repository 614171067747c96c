/*
 * Declares a file dialog type for saving expression data; it adds no members and gets its filters
 * and localized title key only from attributes.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.UI.FileDialog;
using GalriTia.GrfX.Framework.PlugIns.Expressions;
using System.Xml.Serialization;

namespace GalriTia.GrfX.Framework.Data.Expressions
{
	/// <summary>
	/// Each filter pairs a localization key with its extensions, and both are marked save-only; the
	/// second filter lists both xls and xlsx.
	/// </summary>
	[FileDialogFilter("Expressions.Data.FileDialog.CSV", new string[] { "csv" }, Usage = FileDialogFilterUsage.SaveOnly)]
	[FileDialogFilter("Expressions.Data.FileDialog.Excel", new string[] { "xls", "xlsx" }, Usage = FileDialogFilterUsage.SaveOnly)]
	[LocalizedObject("Expressions.Data.FileDialog", new string[] { "SaveTitle" })]
	public class DataFileDialogType : FileDialogType
	{
		public DataFileDialogType() : base() { }
	}
}
