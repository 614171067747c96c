/*
 * Registers the Jpeg2kOutputWriter as plug-in IO.JPEG2K.Output, version 1.0. It points the plug-in
 * at the OutputWriterSettingsDataTemplates resource dictionary for its settings UI.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.PlugIns.IO;
using GalriTia.GrfX.Framework.IO.FreeImage.OutputWriters;
using GalriTia.GrfX.Framework.IO.FreeImage.UserControls;

namespace GalriTia.GrfX.Framework.IO.FreeImage.PlugIns.OutputWriters
{
	[LocalizedObject("IO.JPEG2K")]
	[PlugInInfo("IO.JPEG2K.Output", "1.0", PlugInUIResourceDictionaryType = typeof(OutputWriterSettingsDataTemplates))]
	public class Jpeg2kOutputWriterPlugIn : OutputWriterPlugIn<Jpeg2kOutputWriter>
	{
	}
}
