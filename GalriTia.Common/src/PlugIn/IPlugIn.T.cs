/*
 * Typed plug-in whose GetInstance hides the untyped one, returning T.
 */
namespace GalriTia.Common.PlugIn
{
  public interface IPlugIn<T> : IPlugIn where T : class
  {
    new T GetInstance();
  }
}
