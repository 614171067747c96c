// Stand-in for the install-tracking router (MyRouter) that AnalyticsHelper reports install, uninstall and
// upgrade to. It is a no-op: nothing is tracked and nothing is sent.
using System;

namespace GalriTia.GrfX.Helpers
{
	public static class MyRouter
	{
		public static void InstallApp(String uniqueId, String appId, String installId)
		{
		}

		public static void UninstallApp(String uniqueId, String appId, String installId)
		{
		}

		public static void UpgradeApp(String uniqueId, String appId, String installId)
		{
		}
	}
}
