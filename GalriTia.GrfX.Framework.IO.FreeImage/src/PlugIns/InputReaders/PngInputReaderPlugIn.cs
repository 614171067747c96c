/*
 * Makes the png input reader available as plug-in IO.PNG.Input at version 1.1, localized through
 * the IO.PNG key.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.FreeImage.InputReaders;
using GalriTia.GrfX.Framework.PlugIns.IO;

namespace GalriTia.GrfX.Framework.IO.FreeImage.PlugIns.InputReaders
{
	[LocalizedObject("IO.PNG")]
	[PlugInInfo("IO.PNG.Input", "1.1")]
	public class PngInputReaderPlugIn : InputReaderPlugIn<PngInputReader>
	{
	}
}
