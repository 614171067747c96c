/*
 * Exposes EmfInputReader as a plug-in; the base class supplies behaviour and the attributes give
 * its localization key, id and version.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.InputReaders;
using GalriTia.GrfX.Framework.PlugIns.IO;

namespace GalriTia.GrfX.Framework.IO.PlugIns.InputReaders
{
    /// <summary>
    /// The "IO.EMF" key is shared with the EMF output plug-in, while the id carries an ".Input"
    /// suffix.
    /// </summary>
    [LocalizedObject("IO.EMF")]
    [PlugInInfo("IO.EMF.Input", "1.0")]
    public class EmfInputReaderPlugIn : InputReaderPlugIn<EmfInputReader>
    {
        public EmfInputReaderPlugIn()
        {
        }
    }
}
