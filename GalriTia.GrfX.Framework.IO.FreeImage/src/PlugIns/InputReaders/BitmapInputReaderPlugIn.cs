/*
 * Registers the bmp input reader as a plug-in with id IO.BMP.Input and version 1.1, localized
 * under IO.BMP.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.PlugIns.IO;
using GalriTia.GrfX.Framework.IO.FreeImage.InputReaders;

namespace GalriTia.GrfX.Framework.IO.FreeImage.PlugIns.InputReaders
{
	[LocalizedObject("IO.BMP")]
	[PlugInInfo("IO.BMP.Input", "1.1")]
	public class BitmapInputReaderPlugIn : InputReaderPlugIn<BitmapInputReader>
	{
	}
}
