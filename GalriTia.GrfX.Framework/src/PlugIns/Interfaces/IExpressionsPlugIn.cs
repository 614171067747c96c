using GalriTia.Common.PlugIn;

namespace GalriTia.GrfX.Framework.PlugIns.Interfaces
{
    /// <summary>
    /// Interface for all plug-ins that bring an expression context.
    /// </summary>
    [PlugInCategoryInterface(
        CategoryNameLocalizationId = "PlugInCategory.Expressions",
        IconImageSourcePath = "Resources/expression.png")]
    public interface IExpressionsPlugIn : IPlugIn
    {
    }
}
