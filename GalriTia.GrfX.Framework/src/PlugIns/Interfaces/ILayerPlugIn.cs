/*
 * Layer plug-in contracts. ILayerPlugIn joins IPlugIn with the icon and display name contract and
 * re-declares both members with new, so callers holding an ILayerPlugIn see its own versions.
 */
namespace GalriTia.GrfX.Framework.PlugIns.Interfaces
{
    using System.Windows.Media;

    using GalriTia.Common.PlugIn;
    using GalriTia.GrfX.Framework.Composition;
    using GalriTia.GrfX.Framework.Composition.Interfaces;

    /// <summary>
    /// Interface for all layer plug-ins.
    /// </summary>
    [PlugInCategoryInterface(
        CategoryNameLocalizationId = "PlugInCategory.Layers",
        IconImageSourcePath = "Resources/layer.png")]
    public interface ILayerPlugIn : IPlugIn, IProfileEditorCompositionObjectInfo
    {
        new ImageSource IconImageSource { get; }

        new string DisplayName { get; }
    }

    /// <summary>
    /// The generic form ties the plug-in to one Layer subtype through IPlugIn&lt;T&gt;.
    /// </summary>
    public interface ILayerPlugIn<T> : ILayerPlugIn, IPlugIn<T> where T : Layer
    {
    }
}
