/*
 * Exposes FrameLayer as a layer plug-in with id and localization key "FrameLayer", an icon and a
 * help page key.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.Composition;

namespace GalriTia.GrfX.Framework.PlugIns.Layers
{
    [LocalizedObject("FrameLayer")]
    [PlugInInfo("FrameLayer", "1.0", IconImageSourcePath = "Resources/image-frame.png", HelpPageUri = "HELP_PROFILEEDITOR_FRAMELAYER_PAGE")]
    public class FrameLayerPlugIn : LayerPlugIn<FrameLayer>
    {
    }
}
