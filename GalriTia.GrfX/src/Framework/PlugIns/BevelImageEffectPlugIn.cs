using GalriTia.GrfX.Framework.PlugIns.Interfaces;
using GalriTia.Common.PlugIn;

namespace GalriTia.GrfX.Framework.PlugIns
{
    using GalriTia.GrfX.ImageFX;

    /// <summary>
    /// Bevel effect plugin
    /// </summary>
    [PlugInInfo("ImageFX.Bevel", "1.0", PlugInUIResourceDictionaryTypeName = "ImageFXDataTemplates", SortIndex = 3, HelpPageUri = "HELP_PROFILEEDITOR_EFFECTS_BEVEL_PAGE")]
    public class BevelImageEffectPlugIn : BaseImageEffectPlugIn<BevelImageEffect>
    {
    }
}
