using GalriTia.Common.PlugIn;

namespace GalriTia.GrfX.Framework.PlugIns.Interfaces
{
    /// <summary>
    /// Interface for all image reader and writer plug-ins.
    /// </summary>
    public interface IInputOutputPlugIn : IPlugIn
    {
    }
}
