/*
 * Registers the stroke image effect as a plug-in with id, version, UI template dictionary, sort
 * position 5 and help page key; all behaviour comes from BaseImageEffectPlugIn.
 */
using GalriTia.Common.Base;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;

namespace GalriTia.GrfX.Framework.PlugIns
{
    [PlugInInfo(
        "ImageFX.Stroke",
        "1.0",
        PlugInUIResourceDictionaryTypeName = "ImageFXDataTemplates",
        SortIndex = 5,
        // Set help page uri
        HelpPageUri = "HELP_PROFILEEDITOR_EFFECTS_STROKE_PAGE"
        )
    ]
    public class StrokeImageEffectPlugIn : BaseImageEffectPlugIn<ImageFX.StrokeImageEffect>
    {
    }
}
