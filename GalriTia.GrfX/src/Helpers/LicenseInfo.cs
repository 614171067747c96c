/*
 * Holds the license state that is shown to the user: days left, license type, holder details,
 * feature flags and whether activation used admin rights. Setters are internal, so only this
 * assembly fills the object. Each setter raises change notifications for its own property and for
 * any property derived from it. ExpireDate and Message are computed on every read rather than
 * stored, so bindings only refresh them when LeftDays or LicenseType raise their extra
 * notifications.
 */
using System;
using GalriTia.Common.Base;
using GalriTia.Common.Localization;

namespace GalriTia.GrfX.Helpers
{
    public class LicenseInfo : NotificationObject
    {
        private int _leftDays;
        private LicenseType _licenseType;
        private bool[] _features;
        private string _name;
        private string _company;
        private string _eMail;
        private bool _activatedWithAdmin;

        /// <summary>
        /// Write-only; this array must be assigned before IsFeatureEnabled is called, or that
        /// method has nothing to index.
        /// </summary>
        internal bool[] Features
        {
            set { _features = value; }
        }

        /// <summary>
        /// Feature values start at 1, so they are shifted down to the zero-based array. For
        /// example, a feature with Value 3 reads _features[2].
        /// </summary>
        public bool IsFeatureEnabled(GrfXLicenseFeatures feature)
        {
            return _features[feature.Value - 1];
        }

        /// <summary>
        /// Also notifies ExpireDate, because that date is computed from this count.
        /// </summary>
        public Int32 LeftDays
        {
            get
            {
                return _leftDays;
            }
            internal set
            {
                _leftDays = value;
                OnNotifyPropertyChanged("LeftDays");
                OnNotifyPropertyChanged("ExpireDate");
            }
        }

        /// <summary>
        /// Also notifies Message, because the displayed text is chosen by this type.
        /// </summary>
        public LicenseType LicenseType
        {
            get
            {
                return _licenseType;
            }
            internal set
            {
                _licenseType = value;
                OnNotifyPropertyChanged("LicenseType");
                OnNotifyPropertyChanged("Message");
            }
        }

        public String Name
        {
            get
            {
                return _name;
            }
            internal set
            {
                _name = value;
                OnNotifyPropertyChanged("Name");
            }
        }

        public String Company
        {
            get
            {
                return _company;
            }
            internal set
            {
                _company = value;
                OnNotifyPropertyChanged("Company");
            }
        }

        public String EMail
        {
            get
            {
                return _eMail;
            }
            internal set
            {
                _eMail = value;
                OnNotifyPropertyChanged("EMail");
            }
        }

        /// <summary>
        /// Adds the remaining days to the current local time at each read, so the result moves
        /// forward as time passes. For example, LeftDays 5 read today gives today plus five days,
        /// and a negative count gives a past date.
        /// </summary>
        public DateTime ExpireDate
        {
            get
            {
                DateTime now = DateTime.Now;
                return now.AddDays(_leftDays);
            }
        }

        /// <summary>
        /// Each type maps to a localization key in the "GrfX" group.
        /// </summary>
        public String Message
        {
            get
            {
                switch (_licenseType)
                {
                    case LicenseType.KeyPermanent:
                        return LocalizationHelper.Instance.ResolveLocalization("GrfX", "License.KeyPermanent");

                    case LicenseType.KeyInvalid:
                        return LocalizationHelper.Instance.ResolveLocalization("GrfX", "License.KeyInvalid");

                    // Only the trial and expired cases insert ExpireDate, as a short date, into
                    // the localized pattern.
                    case LicenseType.KeyTrial:
                        return String.Format(
                            LocalizationHelper.Instance.ResolveLocalization("GrfX", "License.KeyTrial"),
                            ExpireDate.ToShortDateString());

                    case LicenseType.KeyProductInvalid:
                        return LocalizationHelper.Instance.ResolveLocalization("GrfX", "License.KeyProductInvalid");

                    case LicenseType.KeyVersionInvalid:
                        return LocalizationHelper.Instance.ResolveLocalization("GrfX", "License.KeyVersionInvalid");

                    case LicenseType.KeyExpired:
                        return String.Format(
                            LocalizationHelper.Instance.ResolveLocalization("GrfX", "License.KeyExpired"),
                            ExpireDate.ToShortDateString());

                    case LicenseType.KeyTampered:
                        return LocalizationHelper.Instance.ResolveLocalization("GrfX", "License.KeyTampered");

                    case LicenseType.KeyMachineInvalid:
                        return LocalizationHelper.Instance.ResolveLocalization("GrfX", "License.KeyMachineInvalid");

                    case LicenseType.KeyNeedsActivation:
                        return LocalizationHelper.Instance.ResolveLocalization("GrfX", "License.KeyNeedsActivation");

                    case LicenseType.KeyIllegal:
                        return LocalizationHelper.Instance.ResolveLocalization("GrfX", "License.KeyIllegal");

                    case LicenseType.KeyAlreadyActivated:
                        return LocalizationHelper.Instance.ResolveLocalization("GrfX", "License.KeyAlreadyActivated");

                    case LicenseType.KeyRevoked:
                        return LocalizationHelper.Instance.ResolveLocalization("GrfX", "License.KeyRevoked");

                    case LicenseType.ActivationServerUnavailable:
                        return LocalizationHelper.Instance.ResolveLocalization("GrfX", "License.ActivationServerUnavailable");
                        
                    // A type with no case here yields null instead of a message.
                    default:
                        return null;
                };
            }
        }

        /// <summary>
        /// Unlike the other setters, this one raises no change notification.
        /// </summary>
        public Boolean ActivatedWithAdmin
        {
            get
            {
                return _activatedWithAdmin;
            }
            internal set
            {
                _activatedWithAdmin = value;
            }
        }
    }
}
