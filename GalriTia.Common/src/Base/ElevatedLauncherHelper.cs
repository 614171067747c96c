/*
 * Starts processes with administrator rights through the shell runas verb, and caches whether the
 * current user is already an administrator. When an ElevatedLauncherArgumentQueueScope is active,
 * Run hands its arguments to that scope instead. A null result therefore means the launch was
 * either queued or not started.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Reflection;
using System.Security.Principal;

namespace GalriTia.Common.Base
{
	public class ElevatedLauncherHelper : Singleton<ElevatedLauncherHelper>
	{
		#region Fields

		private bool? _isAdmin;

		#endregion

		#region Properties

		public bool IsAdmin
		{
			get
			{
				if (_isAdmin != null)
					return (bool)_isAdmin;
				
				_isAdmin = GetIsAdmin();
				
				return (bool)_isAdmin;
			}
		}

		#endregion

		#region Methods

		public int? Run(string arguments)
		{
			// Relaunches the running program itself.
			return Run(Assembly.GetEntryAssembly().Location, arguments);
		}

		public int? Run(string filename, string arguments)
		{
			if (ElevatedLauncherArgumentQueueScope.ActiveScope != null)
			{
				ElevatedLauncherArgumentQueueScope.ActiveScope.AddArgument(filename, arguments);
				return null;
			}

			ProcessStartInfo processstartinfo = new ProcessStartInfo();
			processstartinfo.FileName = filename;
			processstartinfo.Arguments = arguments;
			processstartinfo.UseShellExecute = true;
			// The runas verb asks for elevation and needs UseShellExecute set to true.
			processstartinfo.Verb = "runas";

			Process process = new Process();
			process.StartInfo = processstartinfo;

			try
			{
				process.Start();
				// Blocks until the elevated process exits so that its exit code can be returned.
				process.WaitForExit();
				return process.ExitCode;
			}
			catch (Win32Exception)
			{
				// Raised, for example, when the elevation prompt is declined.
				return null;
			}
		}

		private bool GetIsAdmin()
		{
			WindowsIdentity identity = null;

			try
			{
				identity = WindowsIdentity.GetCurrent();
				WindowsPrincipal principal = new WindowsPrincipal(identity);
				return principal.IsInRole(WindowsBuiltInRole.Administrator);
			}
			catch (UnauthorizedAccessException)
			{
				return false;
			}
			catch (Exception)
			{
				return false;
			}
			finally
			{
				if (identity != null)
					identity.Dispose();
			}
		}
		#endregion
	}
}
