/*
 * Abstract base for input-reader plug-ins, tagged as a base plug-in; T must be a concrete
 * IInputReader class with a parameterless constructor.
 */
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.InputReaders;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;

namespace GalriTia.GrfX.Framework.PlugIns.IO
{
    [BasePlugInInfo(PlugInType.Base)]
    public abstract class InputReaderPlugIn<T> : PlugInBase<T>, IInputReaderPlugIn<T> where T : class, IInputReader, new()
    {
        protected InputReaderPlugIn()
        {
        }
    }
}
