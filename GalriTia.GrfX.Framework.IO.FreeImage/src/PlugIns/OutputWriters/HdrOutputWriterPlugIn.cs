/*
 * Wraps HdrOutputWriter in the generic OutputWriterPlugIn base, sharing the "IO.HDR" localization
 * key with the HDR input plug-in but using its own id.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.FreeImage.OutputWriters;

namespace GalriTia.GrfX.Framework.IO.FreeImage.PlugIns.OutputWriters
{
    [LocalizedObject("IO.HDR")]
    [PlugInInfo("IO.HDR.Output", "1.0")]
    public class HdrOutputWriterPlugIn : GalriTia.GrfX.Framework.PlugIns.IO.OutputWriterPlugIn<HdrOutputWriter>
    {
    };
}
