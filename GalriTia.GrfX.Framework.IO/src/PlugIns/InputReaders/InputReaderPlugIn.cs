/*
 * Generic base for reader plug-ins, binding a reader type T to PlugInBase<T> and
 * IInputReaderPlugIn<T> and marking the type with PlugInType.IO.
 */
using GalriTia.GrfX.Framework.PlugIns.Interfaces;
using GalriTia.GrfX.Framework.IO.InputReaders;
using GalriTia.GrfX.Framework.IO.OutputWriters;
using GalriTia.Common;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO;

namespace GalriTia.GrfX.Framework.IO.PlugIns.InputReaders
{
    [BasePlugInInfo(PlugInType.IO)]
    public abstract class InputReaderPlugIn<T> : PlugInBase<T>, IInputReaderPlugIn<T>
        where T : class, IInputReader, new()
    {
        /// <summary>
        /// Protected, so the base can only be used through a concrete subclass.
        /// </summary>
        protected InputReaderPlugIn()
        {
        }
    }
}
