/*
 * Registers the tga input reader as plug-in IO.TGA.Input, version 1.0, and localizes it via the
 * IO.TGA key.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.FreeImage.InputReaders;
using GalriTia.GrfX.Framework.PlugIns.IO;

namespace GalriTia.GrfX.Framework.IO.FreeImage.PlugIns.InputReaders
{
	[LocalizedObject("IO.TGA")]
	[PlugInInfo("IO.TGA.Input", "1.0")]
	public class TgaInputReaderPlugIn : InputReaderPlugIn<TgaInputReader>
	{
	}
}
