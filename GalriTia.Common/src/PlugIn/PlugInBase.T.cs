using System;

namespace GalriTia.Common.PlugIn
{
    /// <summary>
    /// Plug-in whose instances are of type T.
    /// </summary>
    public abstract class PlugInBase<T> : PlugInBase, IPlugIn<T> where T : class, new()
    {
        public override Type FactoryType
        {
            get { return typeof(T); }
        }

        public new T GetInstance()
        {
            return (T)base.GetInstance();
        }
    }
}
