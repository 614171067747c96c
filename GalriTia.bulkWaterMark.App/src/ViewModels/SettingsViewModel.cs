/*
 * Backs the settings wizard page. The constructor loads the language, update-check,
 * shell-extension, file-association and license state; the user edits them, and OK writes them
 * back and returns to the previous page. License validation, activation and release run through
 * ThreadingHelper with a result callback at background dispatcher priority. While an activation or
 * release is pending, IsLicenseValidating disables OK and Cancel. If OK is pressed with a
 * validated key that is not yet stored, the key is activated first, and the other settings are
 * applied only if activation succeeds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using GalriTia.bulkWaterMark.App.Helpers;
using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.Common.Threading;
using GalriTia.Common.UI.Base;
using GalriTia.Common.UI.WinSparkle;
using GalriTia.GrfX.Helpers;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
	[WizardViewModelProperties(ResizeMode = ResizeMode.NoResize, HelpPage = "HELP_SETTINGS_PAGE")]
	public class SettingsViewModel : WizardViewModel
	{
		private int _currentPageIndex;

		/// <summary>
		/// Gets or sets the current selected page index
		/// </summary>
		public int CurrentPageIndex
		{
			get { return _currentPageIndex; }
			set
			{
				// Setting the same index again raises no change notification.
				if (_currentPageIndex == value)
					return;
				_currentPageIndex = value;
				OnNotifyPropertyChanged("CurrentPageIndex");
			}
		}

		/// <summary>
		/// Gets the command that closes the viewmodel with applying the settings
		/// </summary>
		public IRelayCommand OkCommand { get; private set; }

		/// <summary>
		/// Gets the command that closes the viewmodel
		/// </summary>
		public IRelayCommand CancelCommand { get; private set; }

		/// <summary>
		/// Gets the command that manually triggers the check for new version
		/// </summary>
		public IRelayCommand CheckForUpdateCommand { get; private set; }

		/// <summary>
		/// Command to open settings of a plugin
		/// </summary>
		public IRelayCommand OpenSelectedPlugInSettingsCommand { get; private set; }


		public LocalizationInfo ActiveLocalization
		{
			get { return _activeLocalization; }
			set
			{
				_activeLocalization = value; 
				OnNotifyPropertyChanged("ActiveLocalization");
			}
		}


		public bool? IsShellExtensionEnabled
		{
			get { return _isShellExtensionEnabled; }
			set
			{
				_isShellExtensionEnabled = value; 
				OnNotifyPropertyChanged("IsShellExtensionEnabled");
			}
		}

		public FileAssociationMode FileAssociationMode
		{
			get { return _fileAssociationMode; }
			set
			{
				_fileAssociationMode = value; 
				OnNotifyPropertyChanged("FileAssociationMode");
			}
		}

		/// <summary>
		/// The currently selected TreeViewItem in the plugin treeview
		/// </summary>
		public object SelectedPlugInTreeViewItem
		{
			get { return _selectedPlugInTreeViewItem; }
			set 
			{
				_selectedPlugInTreeViewItem = value;
				OnNotifyPropertyChanged("SelectedPlugInTreeViewItem");
				// SelectedPlugIn is derived from this item, so its binding is refreshed together
				// with the selection.
				OnNotifyPropertyChanged("SelectedPlugIn");
				// Moving between a plug-in and a category node can change whether the plug-in
				// settings command may run.
				OpenSelectedPlugInSettingsCommand.RaiseCanExecuteChanged();
			}
		}

		/// <summary>
		/// Gets the currently selected plugin
		/// </summary>
		public PlugInBase SelectedPlugIn
		{
			// Tree items that are not a PlugInBase, such as category nodes, give null here.
			get { return _selectedPlugInTreeViewItem as PlugInBase; }
		}

		/// <summary>
		/// The plug-in categories with their plug-ins, for the plug-in tree
		/// </summary>
		public IEnumerable<PlugInCategory> PlugInCategories
		{
			// Categories marked hidden are filtered out, and the filter is re-evaluated on every
			// get.
			get { return Singleton<PlugInHelper>.Instance.Categories.Where(c => !c.IsHidden); }
		}

		public IEnumerable<LocalizationInfo> AvailableLocalizations
		{
			get { return Singleton<LocalizationHelper>.Instance.AvailableLocalizations; }
		}

		public bool CheckForUpdates
		{
			get { return _checkForUpdates; }
			set
			{
				_checkForUpdates = value;
				OnNotifyPropertyChanged("CheckForUpdates");
			}
		}

		#region Methods

		private bool CanExecuteOkCancelCommand()
		{
			// OK and Cancel stay disabled while a license activation or release callback is
			// pending.
			return !IsLicenseValidating;
		}

		private void OnExecuteOkCommand()
		{
			// Applying the settings is wrapped in a delegate so it can run either at once or later
			// as the activation's post-action.
			Action action = () =>
			{
				Singleton<LocalizationHelper>.Instance.ActiveLocalization = ActiveLocalization;
				// The flag is stored as 1 or 0, matching the default of 1 read in the constructor.
				Singleton<AppHelper>.Instance.SetAppRegistryKeyValue("AutoUpdate", "CheckForUpdates", CheckForUpdates ? 1 : 0);
				SetShellExtensionsAndFileAssociations();
				Controller.ShowPreviousViewModel();
			};

			// A typed key that validated true but is not yet stored as a real key is activated
			// first. If that activation fails, nothing is applied and the page stays open.
			if (!string.IsNullOrEmpty(LicenseKey) && !HasKey && IsLicenseValid.GetValueOrDefault() && IsLicenseValid.HasValue)
				OnExecuteActivateLicenseKeyCommand(action);
			else
				action();
		}

		private void OnExecuteCancelCommand()
		{
			Controller.ShowPreviousViewModel();
		}

		private void OnExecuteCheckForUpdateCommand()
		{
			Singleton<WinSparkleHelper>.Instance.ManuallyCheck();
		}

		private bool CanExecuteOpenSelectedPlugInSettingsCommand()
		{
			return SelectedPlugIn != null;
		}

		private void OnExecuteOpenSelectedPlugInSettingsCommand()
		{
			// Relies on CanExecuteOpenSelectedPlugInSettingsCommand having ensured SelectedPlugIn
			// is not null.
			SelectedPlugIn.ShowSettings(Application.Current.MainWindow);
		}

		private void SetShellExtensionsAndFileAssociations()
		{
			using (ElevatedLauncherArgumentQueueScope.Create())
			{
				ShellRegistrationHelper.Setup(IsShellExtensionEnabled, FileAssociationMode);
			}
		}

		#endregion

		public SettingsViewModel()
		{
			OkCommand = new RelayCommand(OnExecuteOkCommand, CanExecuteOkCancelCommand);
			CancelCommand = new RelayCommand(OnExecuteCancelCommand, CanExecuteOkCancelCommand);
			CheckForUpdateCommand = new RelayCommand(OnExecuteCheckForUpdateCommand);
			OpenSelectedPlugInSettingsCommand = new RelayCommand(OnExecuteOpenSelectedPlugInSettingsCommand, CanExecuteOpenSelectedPlugInSettingsCommand);
			ActiveLocalization = Singleton<LocalizationHelper>.Instance.ActiveLocalization;
			// A missing registry value yields the default 1, so update checks start enabled.
			CheckForUpdates = Singleton<AppHelper>.Instance.GetAppRegistryKeyValue("AutoUpdate", "CheckForUpdates", 1) == 1;
			_originalFileAssociationMode = FileAssociationMode = FileAssociationDefinitions.CurrentFileAssociationMode;
			_originalIsShellExtensionEnabled = IsShellExtensionEnabled = ShellExtensionDefinitions.IsEnabled;

			//License Page
			InitializeLicenseViewModel();
		}

		#region Fields

		private bool? _isShellExtensionEnabled;
		private bool? _originalIsShellExtensionEnabled;
		private FileAssociationMode _fileAssociationMode;
		private readonly FileAssociationMode _originalFileAssociationMode;
		private bool _checkForUpdates;
		private LocalizationInfo _activeLocalization;
		private object _selectedPlugInTreeViewItem;

		#endregion

		#region LicensePage

		public IRelayCommand ActivateLicenseKeyCommand { get; private set; }
		public IRelayCommand ReleaseLicenseKeyCommand { get; private set; }

		public bool IsLicenseValidating
		{
			get { return _isLicenseValidating; }
			private set
			{
				_isLicenseValidating = value;
				OnNotifyPropertyChanged("IsLicenseValidating");
				OkCommand.RaiseCanExecuteChanged();
				CancelCommand.RaiseCanExecuteChanged();
			}
		}

		public bool HasKey
		{
			// A trial key counts as no key, so the UI and OK treat it as replaceable by a real
			// key.
			get { return _hasKey && !IsTrial; }
			private set
			{
				_hasKey = value;
				OnNotifyPropertyChanged("HasKey");
			}
		}

		public bool IsTrial
		{
			get
			{
				// Null LicenseInfo means not a trial; an expired key counts as a trial here.
				return LicenseInfo != null && (LicenseInfo.LicenseType == LicenseType.KeyTrial || LicenseInfo.LicenseType == LicenseType.KeyExpired);
			}
		}

		public string LicenseKey
		{
			get { return _licenseKey; }
			set
			{
				_licenseKey = value;
				OnLicenseKeyChanged();
				OnNotifyPropertyChanged("LicenseKey");
			}
		}

		public bool? IsLicenseValid
		{
			get { return _isLicenseValid; }
			private set
			{
				_isLicenseValid = value;
				OnNotifyPropertyChanged("IsLicenseValid");
				ActivateLicenseKeyCommand.RaiseCanExecuteChanged();
				ReleaseLicenseKeyCommand.RaiseCanExecuteChanged();
			}
		}

		public LicenseInfo LicenseInfo
		{
			get { return _licenseInfo; }
			private set
			{
				_licenseInfo = value;
				OnNotifyPropertyChanged("LicenseInfo");
			}
		}

		public bool ShowLicenseDetails
		{
			get { return _showLicenseDetails && !IsTrial; }
			private set
			{
				_showLicenseDetails = value;
				OnNotifyPropertyChanged("ShowLicenseDetails");
			}
		}

		public bool AreLicenseDetailsExpanded
		{
			get { return _areLicenseDetailsExpanded; }
			set
			{
				_areLicenseDetailsExpanded = value;
				OnNotifyPropertyChanged("AreLicenseDetailsExpanded");
			}
		}

		private string _licenseKey;
		private bool _hasKey;
		private bool? _isLicenseValid;
		private DateTime? _lastAsyncCallDateTime;
		private LicenseInfo _licenseInfo;
		private bool _showLicenseDetails;
		private bool _areLicenseDetailsExpanded;
		private bool _isLicenseValidating;

		private void InitializeLicenseViewModel()
		{
			ActivateLicenseKeyCommand = new RelayCommand(OnExecuteActivateLicenseKeyCommand, OnCanExecuteActivateLicenseKeyCommand);
			ReleaseLicenseKeyCommand = new RelayCommand(OnExecuteReleaseLicenseKeyCommand);

			string key;
			HasKey = Singleton<LicenseHelper>.Instance.ReadKey(out key);
			LicenseInfo = Singleton<LicenseHelper>.Instance.LicenseInfo;

			// The field is set directly, not through LicenseKey, so no validation starts at load.
			// A trial key is never put into the field.
			if (!IsTrial)
				_licenseKey = key;

			if (HasKey)
			{
				// Only these four types mark a stored key invalid; KeyTampered and
				// KeyRevoked still count as valid here.
				var isValid = LicenseInfo.LicenseType != LicenseType.KeyInvalid && LicenseInfo.LicenseType != LicenseType.KeyExpired
					&& LicenseInfo.LicenseType != LicenseType.KeyMachineInvalid && LicenseInfo.LicenseType != LicenseType.KeyVersionInvalid;
				// IsLicenseValid must have a value before SetShowLicenseDetails, which reads
				// .Value.
				IsLicenseValid = isValid;
				// Always true here, since this branch runs only when HasKey is true.
				AreLicenseDetailsExpanded = HasKey;
				SetShowLicenseDetails(LicenseInfo);
			}
		}

		private bool OnCanExecuteActivateLicenseKeyCommand()
		{
			// Reads _hasKey directly, so a stored trial key still permits activating a new key.
			return (!_hasKey || IsTrial) && _isLicenseValid.HasValue && _isLicenseValid.Value;
		}

		private void OnExecuteActivateLicenseKeyCommand()
		{
			OnExecuteActivateLicenseKeyCommand(null);
		}

		private void OnExecuteActivateLicenseKeyCommand(Action postAction)
		{
			if (string.IsNullOrEmpty(_licenseKey))
				return;

			// Set before the background work so OK and Cancel are disabled until the callback
			// resets it.
			IsLicenseValidating = true;

			ThreadingHelper.Invoke(() =>
			{
				if (IsTrial) //Release Key because we are checking for a real key!
					Singleton<LicenseHelper>.Instance.ReleaseKey();
				LicenseInfo info;
				// The tuple built here reaches the callback as result, carrying the activation
				// outcome and the license info reported for it.
				return new Tuple<bool, LicenseInfo>(Singleton<LicenseHelper>.Instance.ActivateKey(_licenseKey.Trim(), out info), info);
			}, result =>
			{
				var licenseInfo = result.Item2;
				// One activation result sets both the stored-key flag and the validity.
				IsLicenseValid =(HasKey = result.Item1);
				AreLicenseDetailsExpanded = true;
				SetShowLicenseDetails(licenseInfo);
				LicenseInfo = licenseInfo;

				// HasKey, IsTrial and ShowLicenseDetails are computed from LicenseInfo, which
				// changed after they were first notified. Raising them again lets bindings read
				// the values based on the new license.
				OnNotifyPropertyChanged("IsTrial");
				OnNotifyPropertyChanged("HasKey");
				OnNotifyPropertyChanged("LicenseInfo");
				OnNotifyPropertyChanged("ShowLicenseDetails");

				IsLicenseValidating = false;

				if (IsTrial)
					MessageBox.Show(Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkApp", "Settings.LicenseKey.Activate.Trial", LicenseInfo.ExpireDate.ToShortDateString()),
					                Singleton<AppHelper>.Instance.Title, MessageBoxButton.OK, MessageBoxImage.Information);

				// The post-action, such as applying OK's settings, runs only after a successful
				// activation.
				if (postAction != null && (IsLicenseValid.GetValueOrDefault() && IsLicenseValid.HasValue))
					postAction();
			}, DispatcherPriority.Background);

		}

		private void OnExecuteReleaseLicenseKeyCommand()
		{
			if (MessageBox.Show(Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkApp", "Settings.LicenseKey.Release.Confirmation"),
			                    Singleton<AppHelper>.Instance.Title, MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No) == MessageBoxResult.No)
				return;

			IsLicenseValidating = true;

			ThreadingHelper.Invoke(() => Singleton<LicenseHelper>.Instance.ReleaseKey(), result =>
			{
				// Release outcomes other than Success and Error change nothing; validating is
				// reset in every case.
				switch (result)
				{
					case ReleaseResult.Success:
						HasKey = false;
						// Going through the setter clears validity and license info via
						// OnLicenseKeyChanged, unless the 100 ms window suppresses it.
						LicenseKey = string.Empty;
						break;
					case ReleaseResult.Error:
						MessageBox.Show(Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkApp", "Settings.LicenseKey.Release.ActivationServerUnavailable"),
						                Singleton<AppHelper>.Instance.Title, MessageBoxButton.OK, MessageBoxImage.Error);
						break;
				}

				IsLicenseValidating = false;
			}, DispatcherPriority.Background);
		}

		private void OnLicenseKeyChanged()
		{
			// Validation runs only if no earlier change started one within the last 100 ms. For
			// example, two edits 50 ms apart validate only the first value.
			if (!_lastAsyncCallDateTime.HasValue || _lastAsyncCallDateTime.Value.AddMilliseconds(100) < DateTime.Now)
			{
				_lastAsyncCallDateTime = DateTime.Now;

				if (string.IsNullOrEmpty(_licenseKey))
				{
					// An empty key resets to the neutral state: validity unknown, no license info
					// and no details.
					IsLicenseValid = null;
					LicenseInfo = null;
					ShowLicenseDetails = false;
				}
				else
				{
					ThreadingHelper.Invoke(() => Singleton<LicenseHelper>.Instance.ValidateKey(_licenseKey.Trim()), licenseType =>
					{
						// Permanent, needs-activation and trial keys count as valid; any other
						// type, including expired, is invalid.
						IsLicenseValid = licenseType == LicenseType.KeyPermanent || licenseType == LicenseType.KeyNeedsActivation || licenseType == LicenseType.KeyTrial;
						// && binds before ||. KeyNeedsActivation gives valid but no details, while
						// KeyExpired gives invalid but details shown.
						ShowLicenseDetails = IsLicenseValid.Value && licenseType != LicenseType.KeyNeedsActivation || licenseType == LicenseType.KeyExpired;

						OnNotifyPropertyChanged("LicenseInfo");
					}, DispatcherPriority.Background);
				}
			}
		}

		private void SetShowLicenseDetails(LicenseInfo licenseInfo)
		{
			// Details stay visible for keys that were recognised but rejected, such as expired,
			// machine- or version-invalid, tampered or revoked keys. Requires IsLicenseValid to be
			// non-null.
			ShowLicenseDetails = IsLicenseValid.Value || licenseInfo.LicenseType == LicenseType.KeyExpired || licenseInfo.LicenseType == LicenseType.KeyMachineInvalid
				|| licenseInfo.LicenseType == LicenseType.KeyVersionInvalid || licenseInfo.LicenseType == LicenseType.KeyTampered || licenseInfo.LicenseType == LicenseType.KeyRevoked;
		}

		#endregion   
	}
}
