using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using GalriTia.bulkWaterMark.App.Helpers;
using GalriTia.bulkWaterMark.App.Windows;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.bulkWaterMark.Core.Generators;
using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using GalriTia.Common.Threading;
using GalriTia.Common.UI.FileDialog;
using GalriTia.GrfX.Framework.Generators;
using GalriTia.GrfX.Helpers;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    /// <summary>
    /// Drives the wizard: the profile and batch list shared by its pages, the current page with the
    /// history behind it, and the main window's visibility.
    /// </summary>
    public class WizardController : Singleton<WizardController>, INotifyPropertyChanged
    {
        private readonly Dictionary<Type, IWizardViewModel> _viewModels = new Dictionary<Type, IWizardViewModel>();
        private readonly Stack<IWizardViewModel> _history = new Stack<IWizardViewModel>();
        private readonly ObservableCollection<BatchImageViewModel> _batchImages = new ObservableCollection<BatchImageViewModel>();
        private WatermarkProfile _profile;
        private IWizardViewModel _currentViewModel;
        private bool _isVisible = true;
        private bool _shutdownAfterRun;

        public event PropertyChangedEventHandler PropertyChanged;

        public WatermarkProfile Profile
        {
            get { return _profile; }
            set
            {
                _profile = value;
                OnNotifyPropertyChanged("Profile");
                // Pages already added rebuild what they took from the former profile.
                foreach (IWizardViewModel viewModel in _viewModels.Values)
                    viewModel.OnProfileChanged();
            }
        }

        public ObservableCollection<BatchImageViewModel> BatchImages
        {
            get { return _batchImages; }
        }

        public IWizardViewModel CurrentViewModel
        {
            get { return _currentViewModel; }
            private set
            {
                _currentViewModel = value;
                OnNotifyPropertyChanged("CurrentViewModel");
            }
        }

        public Window Window { get; set; }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                OnNotifyPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// The trial page while unlicensed and the free edition was not chosen, then the welcome
        /// page while the tutorial is still shown on start, else the start page.
        /// </summary>
        public void ShowFirstViewModel()
        {
            if (!Singleton<LicenseHelper>.Instance.IsLicenseValid && !Singleton<AppHelper>.Instance.GetAppRegistryKeyValue("KeepFreeEdition", false))
                ShowViewModel<TrialViewModel>();
            else if (Singleton<AppHelper>.Instance.GetAppRegistryKeyValue("ShowHelpOnStart", true))
                ShowViewModel<WelcomeViewModel>();
            else
                ShowViewModel<StartViewModel>();
        }

        /// <summary>
        /// Each page type has one instance, added on its first showing; the page left behind goes on
        /// the history.
        /// </summary>
        public void ShowViewModel<T>() where T : IWizardViewModel, new()
        {
            IWizardViewModel viewModel;
            if (!_viewModels.TryGetValue(typeof(T), out viewModel))
            {
                viewModel = new T();
                _viewModels.Add(typeof(T), viewModel);
                viewModel.OnAdded();
            }

            IWizardViewModel previousViewModel = CurrentViewModel;
            if (previousViewModel != null)
            {
                previousViewModel.OnDeactivated();
                _history.Push(previousViewModel);
            }
            Activate(viewModel, previousViewModel);
        }

        /// <summary>
        /// Goes back one page; with no history (a profile opened from the command line) the start
        /// page is shown.
        /// </summary>
        public void ShowPreviousViewModel()
        {
            if (_history.Count == 0)
            {
                ShowViewModel<StartViewModel>();
                _history.Clear();
                return;
            }

            IWizardViewModel previousViewModel = CurrentViewModel;
            previousViewModel.OnDeactivated();
            Activate(_history.Pop(), previousViewModel);
        }

        public void ClearBatchImages()
        {
            foreach (BatchImageViewModel batchImage in _batchImages)
                batchImage.BatchImage.Dispose();
            _batchImages.Clear();
        }

        /// <summary>
        /// Edits the current profile while the wizard is hidden; the pages take up the edited profile.
        /// </summary>
        public void ShowEditor()
        {
            IsVisible = false;
            var editorWindow = new EditorWindow(Profile);
            // New and Open in the editor replace (and dispose) the profile: the wizard goes on with
            // the last one the editor showed.
            var profile = Profile;
            ((EditorViewModel)editorWindow.DataContext).PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "Profile" && ((EditorViewModel)sender).Profile != null)
                    profile = ((EditorViewModel)sender).Profile;
            };
            bool? result = editorWindow.ShowDialog();
            IsVisible = true;
            if (result == true || profile != Profile)
                Profile = profile;
        }

        /// <summary>
        /// Watermarks the batch list with the profile. The free edition shows the nag page first
        /// (its OK comes back here); a profile with prompt variables shows their page first, which
        /// comes back with false. The wizard is hidden while the run's progress shows; after a run
        /// through the nag page it shows the page the nag was reached from, so each run waits again.
        /// </summary>
        public void DoIt(bool promptVariables)
        {
            if (promptVariables && !Singleton<LicenseHelper>.Instance.IsLicenseValid && !(CurrentViewModel is NagViewModel))
            {
                ShowViewModel<NagViewModel>();
                return;
            }
            if (promptVariables && Profile.PromptVariableValues.Any())
            {
                ShowViewModel<PromptVariablesViewModel>();
                return;
            }

            var batchImages = _batchImages.Select(b => b.BatchImage).ToList();
            if (!PrepareRun(batchImages, Window))
                return;

            IsVisible = false;
            Run(batchImages, () =>
            {
                while (CurrentViewModel is NagViewModel || _history.OfType<NagViewModel>().Any())
                    ShowPreviousViewModel();
                if (_shutdownAfterRun)
                    Application.Current.Shutdown();
                else
                    IsVisible = true;
            });
        }

        /// <summary>
        /// Watermarks the batch list with the profile as DoIt does; true when the nag or prompt
        /// variables page waits in the wizard. A program started for this run (no window yet) ends
        /// after it, or at once when it is cancelled; a running one it was handed to stays open.
        /// </summary>
        public bool DoItFromShellEx()
        {
            _shutdownAfterRun = Application.Current.MainWindow == null;
            IWizardViewModel viewModel = CurrentViewModel;
            DoIt(true);
            if (CurrentViewModel != viewModel)
                return true;
            if (_shutdownAfterRun && IsVisible)
                Application.Current.Shutdown();
            return false;
        }

        /// <summary>
        /// Asks for the output folder when the profile says so, and whether originals may be
        /// overwritten; false when the user cancels.
        /// </summary>
        private bool PrepareRun(List<BatchImage> batchImages, Window owner)
        {
            if (Profile.OutputSettings.FileMode == OutputFileMode.Prompt)
            {
                string path;
                if (!Singleton<FileDialogHelper>.Instance.ShowFolderDialog(out path, Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkApp", "Wizard.Output.Folder"), "OutputPathDialog", owner))
                    return false;
                Profile.OutputSettings.OutputPath = path;
            }

            IEnumerable<BatchImage> overwrites;
            if (BatchImageGeneratorHelpers.CheckAccidentallyBatchImageOverwrites(Profile, batchImages, out overwrites))
                return true;
            string message = Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkApp", "Wizard.Run.OverwriteOriginals",
                string.Join(Environment.NewLine, overwrites.Select(b => b.Filename)));
            return (owner != null ? MessageBox.Show(owner, message, Singleton<AppHelper>.Instance.Title, MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No)
                                  : MessageBox.Show(message, Singleton<AppHelper>.Instance.Title, MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No)) == MessageBoxResult.Yes;
        }

        /// <summary>
        /// Runs the batch off the UI thread with the progress window shown; each image's result
        /// goes to its item of the batch list.
        /// </summary>
        private void Run(List<BatchImage> batchImages, Action finished)
        {
            foreach (BatchImageViewModel batchImage in _batchImages)
            {
                batchImage.IsLoading = true;
                batchImage.HasError = false;
            }

            var progress = new ProgressViewModel(batchImages.Count);
            var progressWindow = new ProgressWindow(progress);
            progressWindow.Show();

            WatermarkProfile profile = Profile;
            ThreadingHelper.Invoke(
                () => BatchListHelper.WatermarkBatchList(profile, batchImages, (image, ex) => ThreadingHelper.InvokeInUi(() =>
                {
                    BatchImageViewModel batchImage = _batchImages.FirstOrDefault(b => b.BatchImage == image);
                    if (batchImage != null)
                    {
                        batchImage.IsLoading = false;
                        batchImage.HasError = ex != null;
                        batchImage.Result = ex != null ? BatchImageResultType.Error : BatchImageResultType.Success;
                        batchImage.ResultMessage = ex != null ? ex.Message : null;
                    }
                    progress.Done++;
                    progress.Filename = image.Filename;
                })),
                () =>
                {
                    // Images the run did not reach (it stopped on an error) are loading no more.
                    foreach (BatchImageViewModel batchImage in _batchImages)
                        batchImage.IsLoading = false;
                    progressWindow.Close();
                    finished();
                },
                ex => Singleton<Logger>.Instance.Error("Error while watermarking the batch list.", ex));
        }

        private void Activate(IWizardViewModel viewModel, IWizardViewModel previousViewModel)
        {
            CurrentViewModel = viewModel;
            viewModel.OnActivated(previousViewModel);
        }

        private void OnNotifyPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
