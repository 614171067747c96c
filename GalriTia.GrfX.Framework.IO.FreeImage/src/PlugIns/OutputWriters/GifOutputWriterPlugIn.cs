/*
 * Publishes the gif output writer as plug-in IO.GIF.Output, version 1.1. It reuses the IO.GIF
 * localization key that the gif reader plug-in also uses.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.PlugIns.IO;
using GalriTia.GrfX.Framework.IO.FreeImage.OutputWriters;

namespace GalriTia.GrfX.Framework.IO.FreeImage.PlugIns.OutputWriters
{
	[LocalizedObject("IO.GIF")]
	[PlugInInfo("IO.GIF.Output", "1.1")]
	public class GifOutputWriterPlugIn : OutputWriterPlugIn<GifOutputWriter>
	{
	}
}
