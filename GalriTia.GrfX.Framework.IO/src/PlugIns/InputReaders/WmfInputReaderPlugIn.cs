/*
 * Exposes WmfInputReader as a plug-in; the base class supplies behaviour and the attributes give
 * its localization key, id and version.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.InputReaders;
using GalriTia.GrfX.Framework.PlugIns.IO;

namespace GalriTia.GrfX.Framework.IO.PlugIns.InputReaders
{
    /// <summary>
    /// The id "IO.WMF.Input" follows the same key-plus-".Input" pattern as the other reader
    /// plug-ins.
    /// </summary>
    [LocalizedObject("IO.WMF")]
    [PlugInInfo("IO.WMF.Input", "1.0")]
    public class WmfInputReaderPlugIn : InputReaderPlugIn<WmfInputReader>
    {

        public WmfInputReaderPlugIn()
        {
        }
    }
}
