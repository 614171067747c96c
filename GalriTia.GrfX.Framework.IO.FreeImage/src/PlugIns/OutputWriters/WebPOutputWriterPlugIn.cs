/*
 * Makes the webp output writer plug-in IO.WEBP.Output, version 1.0, localized under IO.WEBP. Its
 * compression settings get their UI from the OutputWriterSettingsDataTemplates resource
 * dictionary.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.PlugIns.IO;
using GalriTia.GrfX.Framework.IO.FreeImage.OutputWriters;
using GalriTia.GrfX.Framework.IO.FreeImage.UserControls;

namespace GalriTia.GrfX.Framework.IO.FreeImage.PlugIns.OutputWriters
{
	[PlugInInfo("IO.WEBP.Output", "1.0", PlugInUIResourceDictionaryType = typeof(OutputWriterSettingsDataTemplates))]
	[LocalizedObject("IO.WEBP")]
	public class WebPOutputWriterPlugIn : OutputWriterPlugIn<WebPOutputWriter>
	{
	}
}
