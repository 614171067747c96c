namespace GalriTia.Common.PlugIn
{
  public enum PlugInType
  {
    /// <summary>
    /// Singleton means a single shared instance; Factory means instances are created through
    /// FactoryType.
    /// </summary>
    Singleton,
    Factory,

    /// <summary>
    /// Names used by the plug-in bases: Base (readers and writers) and InProcess (expression
    /// contexts) share one instance, the others (layers, image effects) get a new instance each time.
    /// </summary>
    Base = Singleton,
    Component = Factory,
    ImageEffect = Factory,
    InProcess = Singleton
  }
}
