using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.InputReaders;

namespace GalriTia.GrfX.Framework.PlugIns.Interfaces
{
    /// <summary>
    /// Interface for all image reader plug-ins.
    /// </summary>
    [PlugInCategoryInterface(CategoryNameLocalizationId = "PlugInCategory.InputReaders")]
    public interface IInputReaderPlugIn : IInputOutputPlugIn
    {
    }

    public interface IInputReaderPlugIn<T> : IInputReaderPlugIn, IPlugIn<T> where T : class, IInputReader
    {
    }
}
