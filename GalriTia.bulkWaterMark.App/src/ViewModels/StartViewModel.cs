using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using GalriTia.Common.UI.Base;
using GalriTia.Common.UI.Shell;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    /// <summary>
    /// The start page: tiles for a new profile, opening a profile and each recent profile.
    /// </summary>
    [WizardViewModelProperties(HelpPage = "HELP_TUTORIAL_PAGE")]
    public class StartViewModel : WizardViewModel
    {
        public StartViewModel()
        {
            ProfileListItems = new ObservableCollection<IProfileListItemViewModel>();
            OpenCommand = new RelayCommand<IProfileListItemViewModel>(i => i.Open(), i => i != null && !IsLoading(i));
            EditCommand = new RelayCommand<IProfileListItemViewModel>(i => i.Edit(), i => i != null && !IsLoading(i));
            ShowSettingsCommand = new RelayCommand(() => Controller.ShowViewModel<SettingsViewModel>());
        }

        public ObservableCollection<IProfileListItemViewModel> ProfileListItems { get; private set; }

        public IRelayCommand OpenCommand { get; private set; }

        public IRelayCommand EditCommand { get; private set; }

        public IRelayCommand ShowSettingsCommand { get; private set; }

        public override void OnAdded()
        {
            ProfileListItems.Add(new NewProfileListItemViewModel(this));
            ProfileListItems.Add(new OpenProfileListItemViewModel(this));
            RefreshRecentProfiles(null);
        }

        /// <summary>
        /// Puts the file on top of the recent files and lists the recent profiles in that order;
        /// tiles of files still listed are kept.
        /// </summary>
        public void RefreshRecentProfiles(string filename)
        {
            if (!string.IsNullOrEmpty(filename))
                RecentFileHelper.AddRecentFile(filename);

            var items = ProfileListItems.OfType<ProfileListItemViewModel>().ToList();
            foreach (ProfileListItemViewModel item in items)
                ProfileListItems.Remove(item);

            foreach (string recentFile in RecentFileHelper.GetRecentFiles().Where(File.Exists))
            {
                ProfileListItemViewModel item = items.FirstOrDefault(i => string.Equals(i.Filename, recentFile, System.StringComparison.OrdinalIgnoreCase));
                if (item == null)
                {
                    item = new ProfileListItemViewModel(this, recentFile);
                    item.Redraw(p => RequeryCommands());
                }
                ProfileListItems.Add(item);
            }
        }

        public void RequeryCommands()
        {
            OpenCommand.RaiseCanExecuteChanged();
            EditCommand.RaiseCanExecuteChanged();
        }

        private static bool IsLoading(IProfileListItemViewModel item)
        {
            var profileListItem = item as ProfileListItemViewModel;
            return profileListItem != null && profileListItem.IsLoading;
        }
    }
}
