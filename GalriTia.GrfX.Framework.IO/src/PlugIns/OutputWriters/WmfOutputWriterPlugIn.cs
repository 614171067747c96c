using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.OutputWriters;
using GalriTia.GrfX.Framework.PlugIns.IO;

namespace GalriTia.GrfX.Framework.IO.PlugIns.OutputWriters
{
    /// <summary>
    /// Describes the properties of an output writer plug-in to manage Metafile files (WMF.)
    /// </summary>
    [LocalizedObject("IO.WMF")]
    [PlugInInfo("IO.WMF.Output", "1.0")]
    public class WmfOutputWriterPlugIn : OutputWriterPlugIn<WmfOutputWriter>
    {
    }
}
