/*
 * Exposes the tiff input reader as plug-in IO.TIFF.Input at version 1.1, with text from the
 * IO.TIFF localization key.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.FreeImage.InputReaders;
using GalriTia.GrfX.Framework.PlugIns.IO;

namespace GalriTia.GrfX.Framework.IO.FreeImage.PlugIns.InputReaders
{
	[LocalizedObject("IO.TIFF")]
	[PlugInInfo("IO.TIFF.Input", "1.1")]
	public class TiffInputReaderPlugIn : InputReaderPlugIn<TiffInputReader>
	{
	}
}
