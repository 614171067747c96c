/*
 * Exposes BitmapInputReader as a plug-in; InputReaderPlugIn<T> supplies the behaviour and the
 * attributes supply the localization key, plug-in id and version.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.InputReaders;
using GalriTia.GrfX.Framework.PlugIns.IO;

namespace GalriTia.GrfX.Framework.IO.PlugIns.InputReaders
{
    /// <summary>
    /// "IO.BMP" is also the bitmap output plug-in's key; the ids differ by their ".Input" and
    /// ".Output" suffixes.
    /// </summary>
    [LocalizedObject("IO.BMP")]
    [PlugInInfo("IO.BMP.Input", "1.0")]
    public class BitmapInputReaderPlugIn : InputReaderPlugIn<BitmapInputReader>   
    {
        public BitmapInputReaderPlugIn()
        {
        }
    }
}
