/*
 * Process-wide helper reached through Singleton<AppHelper>.Instance. OnCreated sets AppId and
 * Version once, and AppId then names the per-user registry key Software\GalriTia\<AppId> that the
 * settings methods use. Settings are written as invariant-culture strings and read back with
 * Convert.ChangeType. ActiveWindow maps the Win32 active window handle to a WPF Window.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO.Packaging;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Microsoft.Win32;

namespace GalriTia.Common.Base
{
	public class AppHelper : Singleton<AppHelper>
	{
		#region Construction

		protected override void OnCreated()
		{
			// Reading UriSchemePack runs PackUriHelper's static setup, which registers the pack
			// scheme before any WPF Application does.
			if (!UriParser.IsKnownScheme("pack"))
				PackUriHelper.UriSchemePack.ToString();

			var asm = Assembly.GetEntryAssembly();

			// GetEntryAssembly can return null, for example under a host without a managed entry
			// point.
			if (asm == null)
				asm = this.GetType().Assembly;

			AppId = asm.GetName().Name;
			Version = FileVersionInfo.GetVersionInfo(asm.Location).FileVersion;
		}

		#endregion

		#region Properties

		public string AppId
		{
			get;
			set;
		}

		public string Title
		{
			get { return string.Format("GalriTia {0}", AppId); }
		}

		public string Version
		{
			get;
			private set;
		}

		public Window ActiveWindow
		{
			get
			{
				// GetActiveWindow sees only the calling thread's windows, so other threads run the
				// lookup on the dispatcher.
				return Application.Current.CheckAccess() ? GetActiveWindowEx() :
					(Window)Application.Current.Dispatcher.Invoke(
							System.Windows.Threading.DispatcherPriority.Normal, new Func<Window>(GetActiveWindowEx));
			}
		}

		#endregion

		#region Methods

		[DllImport("user32.dll")]
		private static extern IntPtr GetActiveWindow();

		public RegistryKey GetAppRegistryKey(bool writable)
		{
			string keyName = string.Format(@"Software\GalriTia\{0}", AppId);
			// A missing key is created, and the key returned is then writable whatever the flag
			// says.
			return Registry.CurrentUser.OpenSubKey(keyName, writable) ??
				Registry.CurrentUser.CreateSubKey(keyName);
		}

		public RegistryKey GetAppRegistryKey(string subKey, bool writable)
		{
			using (RegistryKey appKey = GetAppRegistryKey(writable))
			{
				RegistryKey result = appKey.OpenSubKey(subKey, writable);

				if (result != null)
					return result;
				
				if (writable)
					return appKey.CreateSubKey(subKey); 
				
				// A missing subkey asked for read-only is created through one recursive call with
				// writable true; the caller must dispose the returned key.
				return GetAppRegistryKey(subKey, true);
			} 
		}

		public T GetAppRegistryKeyValue<T>(string valueName, T defaultValue)
		{
			using (RegistryKey appKey = GetAppRegistryKey(false))
				return (T)Convert.ChangeType(appKey.GetValue(valueName, defaultValue), typeof(T), 
					CultureInfo.InvariantCulture);
		}

		public T GetAppRegistryKeyValue<T>(string subKey, string valueName, T defaultValue)
		{
			using (RegistryKey key = GetAppRegistryKey(subKey, false))
				return (T)Convert.ChangeType(key.GetValue(valueName, defaultValue), typeof(T), 
					CultureInfo.InvariantCulture);
		}

		public void SetAppRegistryKeyValue(string valueName, object value)
		{
			RegistryKey key = GetAppRegistryKey(true);
			try
			{
				// For example, 3.5 is stored as "3.5" on every locale, and the invariant-culture
				// getters parse it back.
				key.SetValue(valueName, Convert.ToString(value, CultureInfo.InvariantCulture));
			}
			finally
			{
				key.Flush();
				key.Close();
			}
		}

		public void SetAppRegistryKeyValue(string subKey, string valueName, object value)
		{
			RegistryKey key = GetAppRegistryKey(subKey, true);
			try
			{
				key.SetValue(valueName, Convert.ToString(value, CultureInfo.InvariantCulture));
			}
			finally
			{
				key.Flush();
				key.Close();
			}
		}

		private Window GetActiveWindowEx()
		{
			IntPtr activeWindowHandle = GetActiveWindow();
			if (Application.Current != null)
			{
				var windows = Application.Current.Windows.OfType<Window>();
				return windows.SingleOrDefault(w => new WindowInteropHelper(w).Handle == activeWindowHandle);
			}
			return null;
		}

		#endregion
	}
}
