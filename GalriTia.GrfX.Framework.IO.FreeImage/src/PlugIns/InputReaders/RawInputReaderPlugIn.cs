/*
 * Publishes the raw camera input reader as plug-in IO.RAW.Input, version 1.0, with its localized
 * name under IO.RAW.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.FreeImage.InputReaders;
using GalriTia.GrfX.Framework.PlugIns.IO;

namespace GalriTia.GrfX.Framework.IO.FreeImage.PlugIns.InputReaders
{
	[LocalizedObject("IO.RAW")]
	[PlugInInfo("IO.RAW.Input", "1.0")]
	public class RawInputReaderPlugIn : InputReaderPlugIn<RawInputReader>
	{
	}
}
