/*
 * Wraps HdrInputReader in the generic InputReaderPlugIn base with no added members; its attributes
 * give the localization key, plug-in id and version.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.FreeImage.InputReaders;

namespace GalriTia.GrfX.Framework.IO.FreeImage.PlugIns.InputReaders
{
    [LocalizedObject("IO.HDR")]
    [PlugInInfo("IO.HDR.Input", "1.0")]
    public class HdrInputReaderPlugIn : GalriTia.GrfX.Framework.PlugIns.IO.InputReaderPlugIn<HdrInputReader>
    {
    };
}
