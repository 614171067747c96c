// Stand-in for the native licensing module of the former mixed-mode GalriTia.GrfX (NativeLicensing), which
// stored the key and asked the licence server. There is no licence server here: every call refuses, so the
// program runs unlicensed (no valid licence, no trial, activation and release fail as "server unavailable",
// every feature off).
using System;

namespace GalriTia.GrfX.Helpers
{
	public static class NativeLicensing
	{
		public static Boolean getIsLicenseValid()
		{
			return false;
		}

		public static Boolean activateTrial()
		{
			return false;
		}

		public static Boolean checkIsIllegalComputer()
		{
			return false;
		}

		public static NativeLicenseInfo getLicenseInfo()
		{
			return new NativeLicenseInfo();
		}

		public static Boolean activateKey(String key, Boolean forceNonAdmin, out NativeLicenseInfo licenseInfo)
		{
			licenseInfo = new NativeLicenseInfo { LicenseType = NativeLicenseType.ActivationServerUnavailable };
			return false;
		}

		/// <summary>
		/// Returns false: the server that takes the key back cannot be reached.
		/// </summary>
		public static Boolean releaseKey(Boolean forceNonAdmin)
		{
			return false;
		}

		public static Boolean readKey(out String key)
		{
			key = null;
			return false;
		}

		public static NativeLicenseType validateKey(String key)
		{
			return NativeLicenseType.KeyInvalid;
		}
	}
}
