// Stand-in for the native licensing module of the former mixed-mode GalriTia.GrfX (NativeLicenseType):
// the licence states it reported, by the names LicenseHelper.MapLicenseType maps.
namespace GalriTia.GrfX.Helpers
{
	/// <summary>
	/// KeyInvalid is the zero value, so an unset state reads as unlicensed.
	/// </summary>
	public enum NativeLicenseType
	{
		KeyInvalid,
		KeyPermanent,
		KeyTrial,
		KeyProductInvalid,
		KeyVersionInvalid,
		KeyExpired,
		KeyTampered,
		KeyMachineInvalid,
		KeyNeedsActivation,
		KeyIllegal,
		KeyAlreadyActivated,
		KeyRevoked,
		ActivationServerUnavailable
	}
}
