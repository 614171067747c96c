using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.Composition;

namespace GalriTia.GrfX.Framework.PlugIns.Layers
{
    /// <summary>
    /// Registers ImageLayer as a layer component.
    /// </summary>
    [LocalizedObject("ImageLayer")]
    [PlugInInfo("ImageLayer", "1.0", IconImageSourcePath = "Resources/image.png", HelpPageUri = "HELP_PROFILEEDITOR_IMAGELAYER_PAGE")]
    public class ImageLayerPlugIn : LayerPlugIn<ImageLayer>
    {
    }
}
