/*
 * Wraps JpegInputReader in the generic InputReaderPlugIn base with no added members; its
 * attributes give the localization key, plug-in id and version.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.FreeImage.InputReaders;

namespace GalriTia.GrfX.Framework.IO.FreeImage.PlugIns.InputReaders
{
    [LocalizedObject("IO.JPEG")]
    [PlugInInfo("IO.JPEG.Input", "1.1")]
    public class JpegInputReaderPlugIn : GalriTia.GrfX.Framework.PlugIns.IO.InputReaderPlugIn<JpegInputReader>
    {
    }
}
