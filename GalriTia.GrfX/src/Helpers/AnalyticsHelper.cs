/*
 * Each method hands fixed identifiers from GlobalConstants to the matching MyRouter call for
 * install, uninstall or upgrade; none of them takes arguments or returns a result.
 */
namespace GalriTia.GrfX.Helpers
{
	using GalriTia.Common.Base;

	public class AnalyticsHelper : Singleton<AnalyticsHelper>
	{
		public void TrackInstall ()
		{
   			MyRouter.InstallApp(GlobalConstants.INSTALL_UNIQUE_ID, GlobalConstants.INSTALL_APP_ID, GlobalConstants.INSTALL_APP_ID);
		}

		public void TrackUnInstall ()
		{
			MyRouter.UninstallApp(GlobalConstants.INSTALL_UNIQUE_ID, GlobalConstants.INSTALL_APP_ID, GlobalConstants.INSTALL_APP_ID);
		}

		public void TrackUpgrade ()
		{
			MyRouter.UpgradeApp("", GlobalConstants.INSTALL_APP_ID, "");
		}
	}
}
