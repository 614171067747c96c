/*
 * Exposes GifInputReader as a plug-in; the base class supplies behaviour and the attributes give
 * its localization key, id and version.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.InputReaders;
using GalriTia.GrfX.Framework.PlugIns.IO;

namespace GalriTia.GrfX.Framework.IO.PlugIns.InputReaders
{
    /// <summary>
    /// "IO.GIF" is shared with the GIF output plug-in; the ".Input" id suffix separates the two.
    /// </summary>
    [LocalizedObject("IO.GIF")]
    [PlugInInfo("IO.GIF.Input", "1.0")]
    public class GifInputReaderPlugIn : InputReaderPlugIn<GifInputReader>
    {
        public GifInputReaderPlugIn()
        {
        }
    }
}
