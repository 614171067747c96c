/*
 * Publishes the TgaOutputWriter as plug-in IO.TGA.Output, version 1.0. It names
 * OutputWriterSettingsDataTemplates as the resource dictionary for its settings UI, with text
 * under IO.TGA.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.PlugIns.IO;
using GalriTia.GrfX.Framework.IO.FreeImage.OutputWriters;
using GalriTia.GrfX.Framework.IO.FreeImage.UserControls;

namespace GalriTia.GrfX.Framework.IO.FreeImage.PlugIns.OutputWriters
{
	[LocalizedObject("IO.TGA")]
	[PlugInInfo("IO.TGA.Output", "1.0", PlugInUIResourceDictionaryType = typeof(OutputWriterSettingsDataTemplates))]
	public class TgaOutputWriterPlugIn : OutputWriterPlugIn<TgaOutputWriter>
	{
	}
}
