/*
 * Wraps the native licensing calls in one shared object that keeps a single LicenseInfo in step
 * with the native state. Trial activation, key activation, release and a positive illegal-computer
 * check each call GetLicenseInfo afterwards. GetLicenseInfo copies the native data into that
 * object and raises LicenseChanged. Native result enums are translated into the managed
 * LicenseType through one switch, which both the refresh and ValidateKey use. Dispose frees the
 * delegate handle only when it is allocated.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using GalriTia.Common.Base;
using GalriTia.GrfX.Helpers;

namespace GalriTia.GrfX.Helpers
{
    public partial class LicenseHelper : Singleton<LicenseHelper>, INotifyPropertyChanged, IDisposable
    {
        private GCHandle _licenseHelperReadyDelegateHandle;
        private LicenseHelperReadyDelegate _licenseHelperReadyDelegate;

        /// <summary>
        /// Checking IsAllocated first lets Dispose run more than once, and skips a handle that was
        /// never allocated.
        /// </summary>
        private void FreeGCHandle()
        {
            if (_licenseHelperReadyDelegateHandle.IsAllocated)
                _licenseHelperReadyDelegateHandle.Free();
        }

        /// <summary>
        /// LicenseInfo is refreshed whatever the outcome. An exception from the native call, the
        /// refresh or the logging is logged and returned as false rather than thrown, whereas the
        /// other activation and release methods let exceptions pass.
        /// </summary>
        public Boolean ActivateTrial()
        {
            try
            {
                Singleton<Logger>.Instance.Info("Activating Trial...");
                Boolean success = NativeLicensing.activateTrial();
                GetLicenseInfo();
                if (success)
                    Singleton<Logger>.Instance.Info(String.Format("Trial activated until {0}.", licenseInfo.ExpireDate.ToShortDateString()));
                else
                    Singleton<Logger>.Instance.Info("Trial already activated before on this machine.");
                return success;
            }
            catch (Exception activationException)
            {
                Singleton<Logger>.Instance.Error("Error while trying to activate trial.", activationException);
                return false;
            }
        }

        public Boolean ActivateKey(String activationKey, out LicenseInfo licenseInfo)
        {
            return ActivateKey(activationKey, out licenseInfo, false);
        }

        /// <summary>
        /// The returned info is the activation's answer; LicenseInfo is reloaded either way.
        /// </summary>
        public Boolean ActivateKey(String activationKey, out LicenseInfo licenseInfo, Boolean forceNonAdmin)
        {
            NativeLicenseInfo nativeLicenseInfo;
            Boolean success = NativeLicensing.activateKey(activationKey, forceNonAdmin, out nativeLicenseInfo);
            // This object is separate from the shared LicenseInfo, so later refreshes do not
            // change what the caller holds.
            licenseInfo = new LicenseInfo();
            CopyLicenseInfo(nativeLicenseInfo, licenseInfo);
            GetLicenseInfo();
            return success;
        }

        public ReleaseResult ReleaseKey()
        {
            // Releases in the same admin mode the key was activated with.
            Boolean forceNonAdmin = !licenseInfo.ActivatedWithAdmin;
            // For example, ActivatedWithAdmin true gives forceNonAdmin false.
            return ReleaseKey(forceNonAdmin);
        }

        public ReleaseResult ReleaseKey(Boolean forceNonAdmin)
        {
            Boolean success = NativeLicensing.releaseKey(forceNonAdmin);
            GetLicenseInfo();
            // The refresh runs before the result is mapped, so LicenseChanged fires whether the
            // native release returned true or false.
            return success ? ReleaseResult.Success : ReleaseResult.Error;
        }

        public Boolean ReadKey(out String key)
        {
            return NativeLicensing.readKey(out key);
        }

        /// <summary>
        /// Only the native verdict is translated; LicenseInfo is not refreshed and LicenseChanged
        /// is not raised.
        /// </summary>
        public LicenseType ValidateKey(String key)
        {
            return MapLicenseType(NativeLicensing.validateKey(key));
        }

        public Boolean IsIllegalComputer() {
        	// LicenseInfo is refreshed, and LicenseChanged raised, only when the machine is
        	// flagged; a false result leaves the cached info untouched.
        	Boolean isIllegalComputer = NativeLicensing.checkIsIllegalComputer();
        	if (isIllegalComputer)
        		GetLicenseInfo();
        	return isIllegalComputer;
        }

        public event EventHandler Ready;
        protected void raise_Ready(object value0, EventArgs value1)
        {
            // Copying the delegate into a local first means a handler removed on another thread
            // between the null check and the call cannot cause a null invocation.
            var ev = Ready;
            if (ev != null)
                ev(value0, value1);
        }

        public event EventHandler LicenseChanged;
        protected void raise_LicenseChanged(object value0, EventArgs value1)
        {
            // Uses the same local-copy pattern as raise_Ready.
            var ev = LicenseChanged;
            if (ev != null)
                ev(value0, value1);
        }

        public Boolean IsLicenseValid
        {
            get
            {
                // This is asked from the native side on every read, not taken from the cached
                // LicenseInfo.
                return NativeLicensing.getIsLicenseValid();
            }
        }

        private LicenseInfo licenseInfo;
        public LicenseInfo LicenseInfo
        {
            get { return this.licenseInfo; }
        }

        public virtual event PropertyChangedEventHandler PropertyChanged;
        protected virtual void raise_PropertyChanged(object value0, PropertyChangedEventArgs value1)
        {
            var ev = PropertyChanged;
            if (ev != null)
                ev(value0, value1);
        }

        private LicenseType MapLicenseType(NativeLicenseType nativeLicenseType)
        {
            // Each named native value maps to the managed value of the same name.
            switch (nativeLicenseType)
            {
                case NativeLicenseType.KeyPermanent: return LicenseType.KeyPermanent;
                case NativeLicenseType.KeyInvalid: return LicenseType.KeyInvalid;
                case NativeLicenseType.KeyTrial: return LicenseType.KeyTrial;
                case NativeLicenseType.KeyProductInvalid: return LicenseType.KeyProductInvalid;
                case NativeLicenseType.KeyVersionInvalid: return LicenseType.KeyVersionInvalid;
                case NativeLicenseType.KeyExpired: return LicenseType.KeyExpired;
                case NativeLicenseType.KeyTampered: return LicenseType.KeyTampered;
                case NativeLicenseType.KeyMachineInvalid: return LicenseType.KeyMachineInvalid;
                case NativeLicenseType.KeyNeedsActivation: return LicenseType.KeyNeedsActivation;
                case NativeLicenseType.KeyIllegal: return LicenseType.KeyIllegal;
                case NativeLicenseType.KeyAlreadyActivated: return LicenseType.KeyAlreadyActivated;
                case NativeLicenseType.KeyRevoked: return LicenseType.KeyRevoked;
                case NativeLicenseType.ActivationServerUnavailable: return LicenseType.ActivationServerUnavailable;
                default: return LicenseType.KeyPermanent;
            }
        }

        /// <summary>
        /// Updates the one LicenseInfo in place, so bindings to it see the change.
        /// </summary>
        private void GetLicenseInfo()
        {
            if (this.licenseInfo == null)
                this.licenseInfo = new LicenseInfo();
            CopyLicenseInfo(NativeLicensing.getLicenseInfo(), this.licenseInfo);
            // This is raised after the copy, so handlers read the new values; it fires on every
            // refresh, even when nothing changed.
            this.raise_LicenseChanged(this, EventArgs.Empty);
        }

        private void CopyLicenseInfo(NativeLicenseInfo nativeLicenseInfo, LicenseInfo licenseInfo)
        {
            // Only these seven fields are written, with the type going through MapLicenseType; any
            // LicenseInfo member not listed keeps the value it had in the target.
            licenseInfo.LicenseType = MapLicenseType(nativeLicenseInfo.LicenseType);
            licenseInfo.LeftDays = nativeLicenseInfo.LeftDays;
            licenseInfo.Name = nativeLicenseInfo.Name;
            licenseInfo.Company = nativeLicenseInfo.Company;
            licenseInfo.EMail = nativeLicenseInfo.EMail;
            licenseInfo.ActivatedWithAdmin = nativeLicenseInfo.ActivatedWithAdmin;
            licenseInfo.Features = nativeLicenseInfo.Features;
        }

        /// <summary>
        /// Loads LicenseInfo before Singleton publishes the instance, so no reader ever sees it null.
        /// </summary>
        public LicenseHelper()
        {
            RaiseReadyEvent();
        }

        private void RaiseReadyEvent()
        {
            // Loading comes before raising so that Ready handlers find LicenseInfo filled.
            this.GetLicenseInfo();
            this.raise_Ready(this, EventArgs.Empty);
        }

        protected virtual void Dispose(bool disposing)
        {
            // With disposing false nothing is released.
            if (disposing)
                FreeGCHandle();
        }

        public sealed override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
