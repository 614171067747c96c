/*
 * Lets a plug-in run its own code at start-up and shutdown.
 */
namespace GalriTia.Common.PlugIn
{
  public interface IPlugInBootstrapper
  {
    void OnInit();
    void OnShutdown();
  }
}
