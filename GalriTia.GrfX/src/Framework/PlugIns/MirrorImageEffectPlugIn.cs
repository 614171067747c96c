using GalriTia.GrfX.Framework.PlugIns.Interfaces;
using GalriTia.Common.PlugIn;

namespace GalriTia.GrfX.Framework.PlugIns
{
    using GalriTia.GrfX.ImageFX;

    /// <summary>
    /// Mirror effect plugin
    /// </summary>
    [PlugInInfo("ImageFX.Mirror", "1.0", PlugInUIResourceDictionaryTypeName = "ImageFXDataTemplates", SortIndex = 8, HelpPageUri = "HELP_PROFILEEDITOR_EFFECTS_MIRROR_PAGE")]
    public class MirrorImageEffectPlugIn : BaseImageEffectPlugIn<MirrorImageEffect>
    {
    }
}
