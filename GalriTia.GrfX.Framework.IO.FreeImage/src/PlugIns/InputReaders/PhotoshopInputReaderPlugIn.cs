/*
 * Registers the psd input reader under plug-in id IO.PSD.Input, version 1.0, with localized text
 * looked up through the IO.PSD key.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.FreeImage.InputReaders;
using GalriTia.GrfX.Framework.PlugIns.IO;

namespace GalriTia.GrfX.Framework.IO.FreeImage.PlugIns.InputReaders
{
	[LocalizedObject("IO.PSD")]
	[PlugInInfo("IO.PSD.Input", "1.0")]
	public class PhotoshopInputReaderPlugIn : InputReaderPlugIn<PhotoshopInputReader>
	{
	}
}
