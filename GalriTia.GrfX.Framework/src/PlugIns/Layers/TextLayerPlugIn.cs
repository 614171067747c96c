using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.Composition;

namespace GalriTia.GrfX.Framework.PlugIns.Layers
{
    /// <summary>
    /// Registers TextLayer as a layer component; the editor builds "AddTextLayer" from its name.
    /// </summary>
    [LocalizedObject("TextLayer")]
    [PlugInInfo("TextLayer", "1.0", IconImageSourcePath = "Resources/text.png", HelpPageUri = "HELP_PROFILEEDITOR_TEXTLAYER_PAGE")]
    public class TextLayerPlugIn : LayerPlugIn<TextLayer>
    {
    }
}
