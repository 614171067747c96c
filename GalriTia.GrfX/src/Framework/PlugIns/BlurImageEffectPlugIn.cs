/*
 * Registers the blur image effect as a plug-in with id, version, UI template dictionary, sort
 * position 7 and help page key; all behaviour comes from BaseImageEffectPlugIn.
 */
using GalriTia.Common.Base;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;

namespace GalriTia.GrfX.Framework.PlugIns
{
    [PlugInInfo(
        "ImageFX.Blur",
        "1.0",
        PlugInUIResourceDictionaryTypeName = "ImageFXDataTemplates",
        SortIndex = 7,
        // Set help page uri
        HelpPageUri = "HELP_PROFILEEDITOR_EFFECTS_BLUR_PAGE"
        )]
    public class BlurImageEffectPlugIn : BaseImageEffectPlugIn<ImageFX.BlurImageEffect>
    {
    }
}
