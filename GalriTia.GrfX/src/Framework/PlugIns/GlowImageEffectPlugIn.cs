using GalriTia.GrfX.Framework.PlugIns.Interfaces;
using GalriTia.Common.PlugIn;

namespace GalriTia.GrfX.Framework.PlugIns
{
    using GalriTia.GrfX.ImageFX;

    /// <summary>
    /// Glow effect plugin
    /// </summary>
    [PlugInInfo("ImageFX.Glow", "1.0", PlugInUIResourceDictionaryTypeName = "ImageFXDataTemplates", SortIndex = 2, HelpPageUri = "HELP_PROFILEEDITOR_EFFECTS_GLOW_PAGE")]
    public class GlowImageEffectPlugIn : BaseImageEffectPlugIn<GlowImageEffect>
    {
    }
}
