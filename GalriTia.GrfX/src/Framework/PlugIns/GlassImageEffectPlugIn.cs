/*
 * Registers the glass image effect as a plug-in with id, version, UI template dictionary, sort
 * position 6 and help page key; all behaviour comes from BaseImageEffectPlugIn.
 */
using GalriTia.Common.Base;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;

namespace GalriTia.GrfX.Framework.PlugIns
{
    [PlugInInfo(
        "ImageFX.Glass",
        "1.0",
        PlugInUIResourceDictionaryTypeName = "ImageFXDataTemplates",
        SortIndex = 6,
        // Set help page uri
        HelpPageUri = "HELP_PROFILEEDITOR_EFFECTS_GLASS_PAGE"
        )]
    public class GlassImageEffectPlugIn : BaseImageEffectPlugIn<ImageFX.GlassImageEffect>
    {
    }
}
