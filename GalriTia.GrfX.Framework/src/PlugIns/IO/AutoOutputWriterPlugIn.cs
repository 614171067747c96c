/*
 * Exposes AutoOutputWriter as an output-writer plug-in whose id and localization key are both
 * "IO.Auto".
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.OutputWriters.ImageOutputWriters;

namespace GalriTia.GrfX.Framework.PlugIns.IO
{
    [LocalizedObject("IO.Auto")]
    [PlugInInfo("IO.Auto", "1.0")]
    public class AutoOutputWriterPlugIn : OutputWriterPlugIn<AutoOutputWriter>
    {
    }
}
