/*
 * Registers the overlay image effect as a plug-in with id, version, UI template dictionary, sort
 * position 4 and help page key; all behaviour comes from BaseImageEffectPlugIn.
 */
using GalriTia.Common.Base;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;

namespace GalriTia.GrfX.Framework.PlugIns
{
    [PlugInInfo(
        "ImageFX.Overlay",
        "1.0",
        PlugInUIResourceDictionaryTypeName = "ImageFXDataTemplates",
        SortIndex = 4,
        // Set help page uri
        HelpPageUri = "HELP_PROFILEEDITOR_EFFECTS_OVERLAY_PAGE"
        )]
    public class OverlayImageEffectPlugIn : BaseImageEffectPlugIn<ImageFX.OverlayImageEffect>
    {
    }
}
