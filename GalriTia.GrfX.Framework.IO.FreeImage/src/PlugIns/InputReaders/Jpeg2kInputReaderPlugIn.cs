/*
 * Exposes the jp2 input reader as plug-in IO.JPEG2K.Input, version 1.0, and takes its localized
 * text from the IO.JPEG2K key.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.FreeImage.InputReaders;
using GalriTia.GrfX.Framework.PlugIns.IO;

namespace GalriTia.GrfX.Framework.IO.FreeImage.PlugIns.InputReaders
{
	[LocalizedObject("IO.JPEG2K")]
	[PlugInInfo("IO.JPEG2K.Input", "1.0")]
	public class Jpeg2kInputReaderPlugIn : InputReaderPlugIn<Jpeg2kInputReader>
	{
	}
}
