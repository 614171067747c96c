using GalriTia.Common.Base;

namespace GalriTia.GrfX
{
    public class GrfX
    {
        public static void Shutdown()
        {
            MyNativeMethod.Shutdown();
            // Runs after the native shutdown, so the background is cleared only once the native
            // side is down.
            Renderer.Background = null;
            Singleton<Logger>.Instance.Info("GrfX shut down.");
        }

        static bool _alreadyStarted = false;
    }
}
