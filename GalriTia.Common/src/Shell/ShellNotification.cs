using System;
using System.Runtime.InteropServices;

namespace GalriTia.Common.Shell
{
	/// <summary>
	/// Tells Explorer that file associations changed, so icons and verbs are read again.
	/// </summary>
	public static class ShellNotification
	{
		#region Fields

		private const int SHCNE_ASSOCCHANGED = 0x08000000;
		private const uint SHCNF_IDLIST = 0x0000;

		#endregion

		#region Methods

		public static void RefreshAssociations()
		{
			SHChangeNotify(SHCNE_ASSOCCHANGED, SHCNF_IDLIST, IntPtr.Zero, IntPtr.Zero);
		}

		[DllImport("shell32.dll")]
		private static extern void SHChangeNotify(int eventId, uint flags, IntPtr item1, IntPtr item2);

		#endregion
	}
}
