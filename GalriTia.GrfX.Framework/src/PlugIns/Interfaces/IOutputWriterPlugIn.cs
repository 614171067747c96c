using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.OutputWriters;

namespace GalriTia.GrfX.Framework.PlugIns.Interfaces
{
    /// <summary>
    /// Interface for all image writer plug-ins.
    /// </summary>
    [PlugInCategoryInterface(CategoryNameLocalizationId = "PlugInCategory.OutputWriters")]
    public interface IOutputWriterPlugIn : IInputOutputPlugIn
    {
    }

    public interface IOutputWriterPlugIn<T> : IOutputWriterPlugIn, IPlugIn<T> where T : class, IOutputWriter
    {
    }
}
