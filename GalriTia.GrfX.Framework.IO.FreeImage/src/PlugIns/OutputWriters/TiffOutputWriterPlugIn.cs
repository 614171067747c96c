/*
 * Registers the TiffOutputWriter under plug-in id IO.TIFF.Output, version 1.1, localized via
 * IO.TIFF. The OutputWriterSettingsDataTemplates resource dictionary supplies its settings UI.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.PlugIns.IO;
using GalriTia.GrfX.Framework.IO.FreeImage.OutputWriters;
using GalriTia.GrfX.Framework.IO.FreeImage.UserControls;

namespace GalriTia.GrfX.Framework.IO.FreeImage.PlugIns.OutputWriters
{
	[LocalizedObject("IO.TIFF")]
	[PlugInInfo("IO.TIFF.Output", "1.1", PlugInUIResourceDictionaryType = typeof(OutputWriterSettingsDataTemplates))]
	public class TiffOutputWriterPlugIn : OutputWriterPlugIn<TiffOutputWriter>
	{
	}
}
