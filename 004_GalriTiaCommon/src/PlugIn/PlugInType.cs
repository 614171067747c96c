namespace GalriTia.Common.PlugIn
{
  public enum PlugInType
  {
    /// <summary>
    /// Singleton means a single shared instance; Factory means instances are created through
    /// FactoryType.
    /// </summary>
    Singleton,
    Factory
  }
}
