/*
 * Exposes JpegInputReader as a plug-in; the base class supplies behaviour and the attributes give
 * its localization key, id and version.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.InputReaders;
using GalriTia.GrfX.Framework.PlugIns.IO;

namespace GalriTia.GrfX.Framework.IO.PlugIns.InputReaders
{
    /// <summary>
    /// "IO.JPEG" is shared with the JPEG output plug-in, while the id carries an ".Input" suffix.
    /// </summary>
    [LocalizedObject("IO.JPEG")]
    [PlugInInfo("IO.JPEG.Input", "1.0")]
    public class JpegInputReaderPlugIn : InputReaderPlugIn<JpegInputReader>
    {
        public JpegInputReaderPlugIn()
        {
        }
    }
}
