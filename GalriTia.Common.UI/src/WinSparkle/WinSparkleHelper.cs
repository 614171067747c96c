using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using GalriTia.Common.UI.Shell;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;

namespace GalriTia.Common.UI.WinSparkle
{
    /// <summary>
    /// Wraps the native WinSparkle updater, which is configured once when the singleton is created.
    /// </summary>
    public class WinSparkleHelper : Singleton<WinSparkleHelper>
    {
        public WinSparkleHelper()
            : base()
        {
        }

        // Native Methods
        [DllImport("WinSparkle.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void win_sparkle_init();
        [DllImport("WinSparkle.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void win_sparkle_cleanup();
        [DllImport("WinSparkle.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void win_sparkle_set_appcast_url(string url);
        [DllImport("WinSparkle.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void win_sparkle_set_lang(string lang);
        [DllImport("WinSparkle.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void win_sparkle_set_registry_path(string path);
        [DllImport("WinSparkle.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void win_sparkle_check_update_with_ui();
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int win_sparkle_can_shutdown_callback_t();
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void win_sparkle_shutdown_request_callback_t();
        [DllImport("WinSparkle.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void win_sparkle_set_can_shutdown_callback(win_sparkle_can_shutdown_callback_t callback);
        [DllImport("WinSparkle.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void win_sparkle_set_shutdown_request_callback(win_sparkle_shutdown_request_callback_t callback);

        /// <summary>
        /// Held in fields so the garbage collector keeps these delegates alive while native code
        /// holds their function pointers.
        /// </summary>
        private win_sparkle_can_shutdown_callback_t _callbackCanShutdownDelegate;
        private win_sparkle_shutdown_request_callback_t _callbackShutdownDelegate;

        public event EventHandler ShuttingdownForUpdate;
        public event EventHandler ShutdownForUpdate;

        public bool CanShutdown
        {
            get;
            set;
        }

        protected override void OnCreated()
        {
            base.OnCreated();

            try
            {
                LocalizationHelper localizationHelper = Singleton<LocalizationHelper>.Instance;

                // Allows shutdown by default when no one handles ShuttingdownForUpdate.
                CanShutdown = true;

                win_sparkle_set_registry_path(String.Format(@"Software\GalriTia\{0}\AutoUpdate", Singleton<AppHelper>.Instance.AppId));
                win_sparkle_set_appcast_url(String.Format("https://appcast.example/{0}/?lang={1}", Singleton<AppHelper>.Instance.AppId.ToLowerInvariant(), localizationHelper.ActiveLocalization.TwoLetterIsoLanguageName.ToLowerInvariant()));
                _callbackCanShutdownDelegate = new win_sparkle_can_shutdown_callback_t(CanShutdownDelegate);
                win_sparkle_set_can_shutdown_callback(_callbackCanShutdownDelegate);
                _callbackShutdownDelegate = new win_sparkle_shutdown_request_callback_t(ShutdownDelegate);
                win_sparkle_set_shutdown_request_callback(_callbackShutdownDelegate);
                win_sparkle_set_lang(localizationHelper.ActiveLocalization.TwoLetterIsoLanguageName);
                // Called after all the settings above so they are in place when the updater
                // starts.
                win_sparkle_init();

                Singleton<Logger>.Instance.Info("WinSparkle initialized.");
            }
            catch (Exception ex)
            {
                // Failures, such as a missing WinSparkle.dll, are only logged, and the app keeps
                // running without updates.
                Singleton<Logger>.Instance.Error("Error while initializing WinSparkle.", ex);
            }
        }

        ~WinSparkleHelper()
        {
            win_sparkle_cleanup();
        }

        public void ManuallyCheck()
        {
            win_sparkle_check_update_with_ui();
        }

        private int CanShutdownDelegate()
        {
            if (ShuttingdownForUpdate != null)
            {
                CancelEventArgs cancelEventArgs = new CancelEventArgs();

                ShuttingdownForUpdate(this, cancelEventArgs);

                // The native side reads 1 as permission to shut down and 0 as refusal. Any handler
                // that sets Cancel refuses.
                return cancelEventArgs.Cancel ? 0 : 1;
            }
            else
            {
                return CanShutdown ? 1 : 0;
            }
        }

        private void ShutdownDelegate()
        {
            // Notify listeners of the shutdown request
            if (ShutdownForUpdate != null)
            {
                ShutdownForUpdate(this, EventArgs.Empty);
            }

            // Shut down the program
            Singleton<Logger>.Instance.Info("WinSparkle raised shutdown request. Shutting down.");
            // Shutdown is sent to the UI dispatcher because the callback may arrive on another
            // thread. Invoke waits for it to finish.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (Action)(() => Application.Current.Shutdown()));
        }
    }
}
