using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using GalriTia.Common.Base;
using Microsoft.Win32;

namespace GalriTia.Common.UI.Base
{
    /// <summary>
    /// Base of the application's windows. A window marked with WindowSettingsAttribute gets its
    /// last position and size back, stored under the app's "Windows" registry key by that id.
    /// </summary>
    public class WindowBase : Window
    {
        #region Methods

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            string id = SettingsId;
            if (id == null)
                return;

            using (RegistryKey key = Singleton<AppHelper>.Instance.GetAppRegistryKey("Windows", false))
            {
                // Stored as "left;top;width;height" in invariant culture.
                var bounds = key.GetValue(id, null) as string;
                if (bounds == null)
                    return;

                double[] values = bounds.Split(';').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                WindowStartupLocation = WindowStartupLocation.Manual;
                Left = values[0];
                Top = values[1];
                Width = values[2];
                Height = values[3];
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            string id = SettingsId;
            if (e.Cancel || id == null)
                return;

            Rect bounds = WindowState == WindowState.Normal ? new Rect(Left, Top, Width, Height) : RestoreBounds;
            using (RegistryKey key = Singleton<AppHelper>.Instance.GetAppRegistryKey("Windows", true))
                key.SetValue(id, string.Format(CultureInfo.InvariantCulture, "{0};{1};{2};{3}", bounds.Left, bounds.Top, bounds.Width, bounds.Height));
        }

        private string SettingsId
        {
            get
            {
                var attribute = (WindowSettingsAttribute)Attribute.GetCustomAttribute(GetType(), typeof(WindowSettingsAttribute));
                return attribute == null ? null : attribute.Id;
            }
        }

        #endregion
    }
}
