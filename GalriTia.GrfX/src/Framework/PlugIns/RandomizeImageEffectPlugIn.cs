/*
 * Registers the randomize image effect as a plug-in with id, version, UI template dictionary, sort
 * position 9 and help page key; all behaviour comes from BaseImageEffectPlugIn.
 */
using GalriTia.Common.Base;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;

namespace GalriTia.GrfX.Framework.PlugIns
{
    [PlugInInfo(
        "ImageFX.Randomize",
        "1.0",
        PlugInUIResourceDictionaryTypeName = "ImageFXDataTemplates",
        SortIndex = 9,
        // Set help page uri
        HelpPageUri = "HELP_PROFILEEDITOR_EFFECTS_RANDOMIZE_PAGE")
    ]
    public class RandomizeImageEffectPlugIn : BaseImageEffectPlugIn<ImageFX.RandomizeImageEffect>
    {
    }
}
