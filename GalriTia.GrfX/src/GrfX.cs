using GalriTia.Common.Base;

namespace GalriTia.GrfX
{
    public class GrfX
    {
        /// <summary>
        /// Brings the engine up once; later calls (the silent command line after OnStartup) do nothing.
        /// </summary>
        public static void Startup()
        {
            if (_alreadyStarted)
                return;
            _alreadyStarted = true;
            MyNativeMethod.Startup();
            Singleton<Logger>.Instance.Info("GrfX started.");
        }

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
