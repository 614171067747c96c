/*
 * Registers the JpegOutputWriter as plug-in IO.JPEG.Output, version 1.1, and is the only plug-in
 * here marked IsDefault. Its settings UI comes from the OutputWriterSettingsDataTemplates resource
 * dictionary.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.PlugIns.IO;
using GalriTia.GrfX.Framework.IO.FreeImage.OutputWriters;
using GalriTia.GrfX.Framework.IO.FreeImage.UserControls;

namespace GalriTia.GrfX.Framework.IO.FreeImage.PlugIns.OutputWriters
{
	[LocalizedObject("IO.JPEG")]
	[PlugInInfo("IO.JPEG.Output", "1.1", IsDefault = true,
		PlugInUIResourceDictionaryType = typeof(OutputWriterSettingsDataTemplates))]
	public class JpegOutputWriterPlugIn : OutputWriterPlugIn<JpegOutputWriter>
	{
	}
}
