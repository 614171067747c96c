/*
 * Registers the bmp output writer as plug-in IO.BMP.Output, version 1.1, sharing the IO.BMP
 * localization key with its reader plug-in.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.PlugIns.IO;
using GalriTia.GrfX.Framework.IO.FreeImage.OutputWriters;

namespace GalriTia.GrfX.Framework.IO.FreeImage.PlugIns.OutputWriters
{
	[LocalizedObject("IO.BMP")]
	[PlugInInfo("IO.BMP.Output", "1.1")]
	public class BitmapOutputWriterPlugIn : OutputWriterPlugIn<BitmapOutputWriter>
	{
	}
}
