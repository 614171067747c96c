/*
 * Exposes PngOutputWriter as a plug-in; the base class supplies behaviour and the attributes give
 * its localization key, id and version.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.OutputWriters;
using GalriTia.GrfX.Framework.PlugIns.IO;

namespace GalriTia.GrfX.Framework.IO.PlugIns.OutputWriters
{
    /// <summary>
    /// "IO.PNG" is shared with the PNG reader plug-in, while the id carries an ".Output" suffix.
    /// </summary>
    [LocalizedObject("IO.PNG")]
    [PlugInInfo("IO.PNG.Output", "1.0")]
    public class PngOutputWriterPlugIn : OutputWriterPlugIn<PngOutputWriter>
    {
        public PngOutputWriterPlugIn()
        { 
        }
    }
}
