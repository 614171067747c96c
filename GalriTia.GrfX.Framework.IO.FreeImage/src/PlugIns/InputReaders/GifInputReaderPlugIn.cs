/*
 * Publishes the gif input reader as plug-in IO.GIF.Input, version 1.1, with display text from the
 * IO.GIF localization key.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.FreeImage.InputReaders;
using GalriTia.GrfX.Framework.PlugIns.IO;

namespace GalriTia.GrfX.Framework.IO.FreeImage.PlugIns.InputReaders
{
	[LocalizedObject("IO.GIF")]
	[PlugInInfo("IO.GIF.Input", "1.1")]
	public class GifInputReaderPlugIn : InputReaderPlugIn<GifInputReader>
	{
	}
}
