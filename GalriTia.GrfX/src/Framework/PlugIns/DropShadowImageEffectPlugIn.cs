using GalriTia.GrfX.Framework.PlugIns.Interfaces;
using GalriTia.Common.PlugIn;

namespace GalriTia.GrfX.Framework.PlugIns
{
    using GalriTia.GrfX.ImageFX;

    /// <summary>
    /// Drop shadow effect plugin
    /// </summary>
    [PlugInInfo("ImageFX.DropShadow", "1.0", PlugInUIResourceDictionaryTypeName = "ImageFXDataTemplates", SortIndex = 1, HelpPageUri = "HELP_PROFILEEDITOR_EFFECTS_DROPSHADOW_PAGE")]
    public class DropShadowImageEffectPlugIn : BaseImageEffectPlugIn<DropShadowImageEffect>
    {
    }
}
