/*
 * Makes the webp input reader a plug-in with id IO.WEBP.Input and version 1.0, localized under the
 * IO.WEBP key.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.FreeImage.InputReaders;
using GalriTia.GrfX.Framework.PlugIns.IO;

namespace GalriTia.GrfX.Framework.IO.FreeImage.PlugIns.InputReaders
{
	[LocalizedObject("IO.WEBP")]
	[PlugInInfo("IO.WEBP.Input", "1.0")]
	public class WebPInputReaderPlugIn : InputReaderPlugIn<WebPInputReader>
	{
	}
}
