/*
 * A start-page entry that asks the user for a file and opens it as a watermark profile.
 * OpenProfile shows an open dialog. A file with a supported image extension becomes a new profile
 * built from that image; any other file is loaded as a saved profile and recorded as a recent
 * file. Because Profile runs the dialog on each read, Open and Edit read it once. Open hands the
 * profile straight to the wizard's batch list. Edit finds or creates a list item for the file,
 * shows the editor, then redraws that item's preview after a confirmed edit or reloads it from
 * disk after a cancel.
 */
using System.IO;
using System.Linq;
using System.Windows;
using GalriTia.bulkWaterMark.App.Helpers;
using GalriTia.bulkWaterMark.App.Windows;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.Common.Base;
using GalriTia.Common.Extensions;
using GalriTia.Common.Localization;
using GalriTia.Common.UI.FileDialog;
using GalriTia.Common.UI.Shell;
using GalriTia.Common.Threading;
using GalriTia.GrfX.Framework.PlugIns.IO;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    [LocalizedObject("Wizard.OpenWatermark", Module = "bulkWaterMarkApp")]
    public class OpenProfileListItemViewModel : ProfileListItemViewModelBase
    {
        public OpenProfileListItemViewModel(StartViewModel parent)
            : base(parent)
        {
        }

        public override WatermarkProfile Profile
        {
            get { return OpenProfile(); }
        }

        protected override void OnOpen()
        {
            WatermarkProfile profile = Profile;
            // Null means the dialog was cancelled or the file could not be loaded.
            if (profile == null)
                return;          

            StartViewModel.RefreshRecentProfiles(profile.FileName);
            Controller.Profile = profile;
            Controller.ShowViewModel<BatchListViewModel>();
        }

        protected override void OnEdit()
        {
            WatermarkProfile profile = Profile;
            if (profile == null)
                return;

            // Reading p.Profile on a listed item loads that item's profile from disk if it is not
            // loaded, so the comparison by file name works for items not yet opened.
            ProfileListItemViewModel item = StartViewModel.ProfileListItems.OfType<ProfileListItemViewModel>().FirstOrDefault(p => p.Profile != null && p.Profile.FileName == profile.FileName);
            if (item == null)
            {
                // A file not yet listed gets a new entry, which is added to the start page and the
                // recent profiles.
                item = new ProfileListItemViewModel(StartViewModel, profile.FileName);
                item.Redraw(p => RequeryCommands());
                StartViewModel.ProfileListItems.Add(item);
                StartViewModel.RefreshRecentProfiles(profile.FileName);
            }

            Controller.IsVisible = false;
            EditorWindow window = new EditorWindow(profile);
            bool? result = window.ShowDialog();
            Controller.IsVisible = true;

            // A confirmed edit only needs a new preview; after a cancel the item loads its profile
            // again from disk.
            if (result.HasValue && result.Value)
                item.Redraw(p => RequeryCommands());
            else
                item.Reload(p => RequeryCommands());
        }

        private WatermarkProfile OpenProfile()
        {
            string fileName;
            if (Singleton<FileDialogHelper>.Instance.ShowDialog<ProfileWithImagesFileDialogType>(FileDialogMode.Open, out fileName, Application.Current.MainWindow))
            {
                FileInfo fileInfo = new FileInfo(fileName);
                // For example, "logo.PNG" gives the extension ".PNG", which becomes "png" before
                // the lookup in the supported input extensions.
                if (IOPlugInHelper.SupportedInputExtensions.Contains(fileInfo.Extension.Replace(".", string.Empty).ToLowerInvariant()))
                    return WatermarkProfile.FromImageFile(fileName);
                // A null result returns null and leaves the recent-file list unchanged.
                WatermarkProfile profile = UiExceptionHelper.LoadProfileFromFile(fileName);
                if (profile == null)
                    return null;
                // Only loaded profile files are recorded here; a profile built from an image is
                // returned before this point.
                RecentFileHelper.AddRecentFile(fileName);
                return profile;
            }
            return null;
        }
    }
}
