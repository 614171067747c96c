/*
 * Exposes JpegOutputWriter as a plug-in; beyond key, id and version, its PlugInInfo marks it as
 * default and names a UI resource dictionary type.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.OutputWriters;
using GalriTia.GrfX.Framework.IO.UserControls;
using GalriTia.GrfX.Framework.PlugIns.IO;

namespace GalriTia.GrfX.Framework.IO.PlugIns.OutputWriters
{
    /// <summary>
    /// It is the only writer plug-in here with IsDefault set, and the only one naming
    /// OutputWriterSettingsDataTemplates as its UI resource dictionary type.
    /// </summary>
    [LocalizedObject("IO.JPEG")]
    [PlugInInfo("IO.JPEG.Output", "1.0", IsDefault = true, PlugInUIResourceDictionaryType = typeof(OutputWriterSettingsDataTemplates))]
    public class JpegOutputWriterPlugIn : OutputWriterPlugIn<JpegOutputWriter>
    {
        public JpegOutputWriterPlugIn()
        {
        }
    }
}
