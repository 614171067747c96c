// Stand-in for the install-tracking router's identifiers (GlobalConstants) that AnalyticsHelper passes to
// MyRouter. The service's real ids are not known; the no-op router ignores them.
using System;

namespace GalriTia.GrfX.Helpers
{
	public static class GlobalConstants
	{
		public const String INSTALL_UNIQUE_ID = "";
		public const String INSTALL_APP_ID = "";
	}
}
