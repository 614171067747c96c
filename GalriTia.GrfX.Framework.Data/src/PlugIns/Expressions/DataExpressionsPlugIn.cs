/*
 * Defines the data version of the expressions plug-in by closing the generic base over
 * DataExpressionContext, with no members of its own.
 */
using GalriTia.Common.Log;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.Data.Expressions;
using GalriTia.GrfX.Framework.Data.Properties;
using GalriTia.GrfX.Framework.Data.UI;
using GalriTia.GrfX.Framework.Expressions;
using GalriTia.GrfX.Framework.PlugIns.Expressions;
using System.Windows;

namespace GalriTia.GrfX.Framework.Data.PlugIns.Expressions
{
	/// <summary>
	/// The attribute supplies the plug-in's key, version, icon resource path and the resource
	/// dictionary type used for its UI.
	/// </summary>
	[PlugInInfo("Expressions.Data", "1.0", IconImageSourcePath = "Resources/database.png", PlugInUIResourceDictionaryType = typeof(ExpressionContextSettingsDataTemplates))]
	public class DataExpressionsPlugIn : ExpressionsPlugIn<DataExpressionContext>
	{
		public DataExpressionsPlugIn() : base() { }
	}
}
