using System;
using System.Security;
using GalriTia.Common.Base;
using GalriTia.Common.Setup;
using Microsoft.Win32;

namespace GalriTia.Common.Shell
{
	/// <summary>
	/// COM registration of a shell extension server assembly (through RegisterComAssemblyHelper), run
	/// elevated when needed, and the check whether a server class is registered.
	/// </summary>
	public static class RegisterShellExtensionsHelper
	{
		#region Methods

		/// <summary>
		/// Whether HKCR\CLSID holds the class; null when the registry may not be read.
		/// </summary>
		public static bool? IsServerInstalled(Guid clsid)
		{
			try
			{
				using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + clsid.ToString("B")))
					return key != null;
			}
			catch (SecurityException)
			{
				return null;
			}
			catch (UnauthorizedAccessException)
			{
				return null;
			}
		}

		public static void InstallAssembly(string path)
		{
			// COM classes are registered machine-wide: without admin rights the program is started
			// again elevated with the matching switch.
			if (!Singleton<ElevatedLauncherHelper>.Instance.IsAdmin)
				Singleton<ElevatedLauncherHelper>.Instance.Run("--registerShellExtension");
			else
				RegisterComAssemblyHelper.Register(path);
		}

		public static void UnInstallAssembly(string path)
		{
			if (!Singleton<ElevatedLauncherHelper>.Instance.IsAdmin)
				Singleton<ElevatedLauncherHelper>.Instance.Run("--unRegisterShellExtension");
			else
				RegisterComAssemblyHelper.UnRegister(path);
		}

		#endregion
	}
}
