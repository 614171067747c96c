using GalriTia.Common.Base;
using GalriTia.GrfX.Helpers;

namespace GalriTia.GrfX
{
    /// <summary>
    /// What the engine module did when it came up and went down: the licensing. The effects and
    /// renderables need no registration, and the renderer holds nothing between renders.
    /// </summary>
    internal static class MyNativeMethod
    {
        internal static void Startup()
        {
            // LicenseHelper reads the licence state when it is created.
            Singleton<LicenseHelper>.Create();
        }

        internal static void Shutdown()
        {
            Singleton<LicenseHelper>.Instance.Dispose();
        }
    }
}
