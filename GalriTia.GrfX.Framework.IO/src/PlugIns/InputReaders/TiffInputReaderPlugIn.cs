/*
 * Exposes TiffInputReader, covering "tif" and "tiff", as a plug-in; the attributes give its
 * localization key, id and version.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.InputReaders;
using GalriTia.GrfX.Framework.PlugIns.IO;

namespace GalriTia.GrfX.Framework.IO.PlugIns.InputReaders
{
    /// <summary>
    /// "IO.TIFF" is shared with the TIFF output plug-in, while the id carries an ".Input" suffix.
    /// </summary>
    [LocalizedObject("IO.TIFF")]
    [PlugInInfo("IO.TIFF.Input", "1.0")]
    public class TiffInputReaderPlugIn : InputReaderPlugIn<TiffInputReader>
    {
        public TiffInputReaderPlugIn()
        {
        }
    }
}
