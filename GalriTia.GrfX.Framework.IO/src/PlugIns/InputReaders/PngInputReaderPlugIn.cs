/*
 * Exposes PngInputReader as a plug-in; the base class supplies behaviour and the attributes give
 * its localization key, id and version.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.InputReaders;
using GalriTia.GrfX.Framework.PlugIns.IO;

namespace GalriTia.GrfX.Framework.IO.PlugIns.InputReaders
{
    /// <summary>
    /// "IO.PNG" is shared with the PNG output plug-in; the ".Input" id suffix separates the two.
    /// </summary>
    [LocalizedObject("IO.PNG")]
    [PlugInInfo("IO.PNG.Input", "1.0")]
    public class PngInputReaderPlugIn : InputReaderPlugIn<PngInputReader>
    {
        public PngInputReaderPlugIn()
        {
        }
    }
}
