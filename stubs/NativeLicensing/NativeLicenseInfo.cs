// Stand-in for the native licensing module of the former mixed-mode GalriTia.GrfX (NativeLicenseInfo):
// the licence record that LicenseHelper copies into LicenseInfo.
using System;

namespace GalriTia.GrfX.Helpers
{
	/// <summary>
	/// A new record is unlicensed: no days left, and one entry per feature id 1 to 11 (GrfX 1-5,
	/// bulkWaterMark 9-11), all off.
	/// </summary>
	public class NativeLicenseInfo
	{
		public NativeLicenseType LicenseType = NativeLicenseType.KeyInvalid;
		public Int32 LeftDays;
		public String Name = String.Empty;
		public String Company = String.Empty;
		public String EMail = String.Empty;
		public Boolean ActivatedWithAdmin;
		public Boolean[] Features = new Boolean[11];
	}
}
