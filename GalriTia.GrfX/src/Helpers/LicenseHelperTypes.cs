using System.Security.AccessControl;
using System.Security.Authentication;
using System.Security.Principal;

namespace GalriTia.GrfX.Helpers
{
    /// <summary>
    /// Values are explicit and only KeyPermanent is zero, so a default or uninitialized value reads
    /// as licensed; keep existing numbers when adding states.
    /// </summary>
    public enum LicenseType
    {
        /// <summary>
        /// An activation server could not be contacted
        /// </summary>
        ActivationServerUnavailable = 12,
        KeyRevoked = 11,//  The key has been revoked
        KeyAlreadyActivated = 10, // The key was activated on a different computer
        KeyIllegal = 9, // The key is not allowed for the product
        KeyNeedsActivation = 8, // The key (purchase) is not activated
        KeyMachineInvalid = 7, // The key is locked to a different machine.
        KeyTampered = 6, // The key was tampered and is invalid.
        KeyExpired = 5, // The key has expired implying that it was a Trial key or a Subscription key.
        KeyVersionInvalid = 4, // The version of the product is not consistent with the key.
        KeyProductInvalid = 3, // The key is for another product.
        KeyTrial = 2, // Key is expired but product is a Trial.
        KeyInvalid = 1, // Key is invalid.
        KeyPermanent = 0 // Key is valid. The product is licensed.
    }

    /// <summary>
    /// Success is zero, so an unset result reads as a successful release.
    /// </summary>
    public enum ReleaseResult
    {
        Error = 2,
        Cancelled = 1,
        Success = 0
    }

    /// <summary>
    /// Takes no arguments and returns nothing; handlers learn the license state elsewhere.
    /// </summary>
    public delegate void LicenseHelperReadyDelegate();

}
