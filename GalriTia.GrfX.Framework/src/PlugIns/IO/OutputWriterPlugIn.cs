/*
 * Abstract base for output-writer plug-ins, tagged as a base plug-in; T must be a concrete
 * IOutputWriter class with a parameterless constructor.
 */
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.OutputWriters;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;

namespace GalriTia.GrfX.Framework.PlugIns.IO
{
    [BasePlugInInfo(PlugInType.Base)]
    public abstract class OutputWriterPlugIn<T> : PlugInBase<T>, IOutputWriterPlugIn<T> where T : class, IOutputWriter, new()
    {
        protected OutputWriterPlugIn()
        {
        }
    }
}
