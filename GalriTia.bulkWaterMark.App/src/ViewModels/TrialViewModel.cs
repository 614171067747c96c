/*
 * Wizard page where the user either keeps the free edition or starts a trial, with the Pro edition
 * preselected. For the free choice, OK stores a registry flag and moves to the welcome page.
 * Otherwise it runs ActivateTrial through ThreadingHelper.Invoke, and a callback handles the
 * result. SelectedEdition and IsTrialActivating both raise CanExecuteChanged. As a result, OK is
 * disabled while no edition is selected, while activation runs, or once a license is valid.
 * Arriving from the settings page with a valid license skips straight to the start page.
 */
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using GalriTia.Common.Threading;
using GalriTia.Common.UI.Base;
using GalriTia.GrfX.Helpers;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    [WizardViewModelProperties(ResizeMode = System.Windows.ResizeMode.NoResize)]
    public class TrialViewModel : EditionsViewModel
    {
        private bool _isTrialActivating;

        private EditionViewModel _selectedEdition;

        public TrialViewModel()
            : base(true)
        {
            OkCommand = new RelayCommand(ExecuteOkCommand, CanExecuteOkCommand);
            // Single throws unless exactly one edition is named "Pro".
            SelectedEdition = Editions.Single(e => e.Name == "Pro");
        }

        public IRelayCommand OkCommand { get; private set; }

        public EditionViewModel SelectedEdition
        {
            get
            {
                return _selectedEdition;
            }
            set
            {
                _selectedEdition = value;
                OnNotifyPropertyChanged("SelectedEdition");
                // OkToolTip depends on the selected edition, so its change is announced as well.
                OnNotifyPropertyChanged("OkToolTip");
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsTrialActivating
        {
            get
            {
                return _isTrialActivating;
            }
            private set
            {
                _isTrialActivating = value;
                OnNotifyPropertyChanged("IsTrialActivating");
                // Toggling the flag re-evaluates CanExecuteOkCommand, which disables OK during
                // activation and prevents a second request.
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        public string OkToolTip
        {
            get
            {
                if (_selectedEdition == null)
                {
                    return null;
                }
                // Any edition other than "Free" gets the trial description.
                return _selectedEdition.Name == "Free" ?
                    Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkApp", "Wizard.Trial.KeepFreeEdition.Description") :
                    Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkApp", "Wizard.Trial.TryTrialEdition.Description");
            }
        }

        public override void OnActivated(IWizardViewModel previousViewModel)
        {
            // Only a return from the settings page is checked; coming from any other page keeps
            // this page shown even when a license is valid.
            if (previousViewModel is SettingsViewModel && Singleton<LicenseHelper>.Instance.IsLicenseValid)
            {
                Controller.ShowViewModel<StartViewModel>();
            }
        }

        private void ExecuteOkCommand()
        {
            // CanExecuteOkCommand keeps OK disabled without a selection, so _selectedEdition is
            // expected to be set here.
            if (_selectedEdition.Name == "Free")
            {
                Singleton<AppHelper>.Instance.SetAppRegistryKeyValue("KeepFreeEdition", true);
                Controller.ShowViewModel<WelcomeViewModel>();
            }
            else
            {
                // Set before the call so that OK is disabled while ActivateTrial runs.
                IsTrialActivating = true;
                ThreadingHelper.Invoke(
                    () => Singleton<LicenseHelper>.Instance.ActivateTrial(),
                    trialActivated =>
                    {
                        // The flag is cleared in the completion callback for both outcomes.
                        IsTrialActivating = false;
                        if (trialActivated)
                        {
                            Controller.ShowViewModel<WelcomeViewModel>();
                        }
                        else
                        {
                            MessageBox.Show(
                                Controller.Window,
                                Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkApp", "Wizard.Trial.MaxTrialKeysActivated"),
                                Singleton<AppHelper>.Instance.Title,
                                MessageBoxButton.OK,
                                MessageBoxImage.Information);
                            // After a refused activation the selection falls back to Free, which
                            // also switches the tooltip, so the next OK keeps the free edition.
                            SelectedEdition = Editions.Single(e => e.Name == "Free");
                        }
                    },
                    DispatcherPriority.Background);
            }
        }

        private bool CanExecuteOkCommand()
        {
            // Example: with Pro selected, no valid license and no activation running, OK is
            // enabled; a valid license on its own disables it.
            return _selectedEdition != null && !Singleton<LicenseHelper>.Instance.IsLicenseValid && !IsTrialActivating;
        }
    }
}
