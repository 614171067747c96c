/*
 * A start-page entry for one saved profile file. It records the file's last write time at
 * construction, so ShouldBeReloaded can tell whether the file changed on disk; UpdateFileInfo
 * refreshes that time and the title after loads. The profile is loaded lazily through Profile,
 * which loads it again when it is missing or disposed. LoadProfile logs and swallows errors,
 * leaving the previous value in place. Redraw loads only the preview image and removes the file
 * from the recent list if that fails, while Reload disposes the current profile and loads it
 * again. Both set IsLoading and call an optional callback when they finish.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using GalriTia.bulkWaterMark.App.Helpers;
using GalriTia.bulkWaterMark.App.Windows;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.Common.Base;
using GalriTia.Common.Extensions;
using GalriTia.Common.Localization;
using GalriTia.Common.UI.FileDialog;
using GalriTia.Common.UI.Shell;
using GalriTia.Common.Threading;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.Framework.PlugIns.IO;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    public class ProfileListItemViewModel : ProfileListItemViewModelBase
    {
        private string _filename;
        private WatermarkProfile _profile;
        private bool _isLoading;
        private BitmapImage _image;
        private FileInfo _fileInfo;
        /// <summary>
        /// The write time seen when the file info was last refreshed; ShouldBeReloaded compares the
        /// file on disk against it.
        /// </summary>
        private DateTime _lastWriteTime;

        public ProfileListItemViewModel(StartViewModel startViewModel, string filename)
            : base(startViewModel)
        {
            _filename = filename;

            _fileInfo = new FileInfo(filename);
            _lastWriteTime = _fileInfo.LastWriteTime;
        }

        #region Properties

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                OnNotifyPropertyChanged("IsLoading");
            }
        }

        public bool ShouldBeReloaded
        {
            get
            {
                // A new FileInfo is made so the time is read from disk now; _fileInfo keeps the
                // value it read earlier.
                return _lastWriteTime != new FileInfo(_fileInfo.FullName).LastWriteTime;
            }
        }

        public BitmapImage Image
        {
            get { return _image; }
            set
            {
                _image = value;
                OnNotifyPropertyChanged("Image");
            }
        }

        public override string Title
        {
            // For example, a file named "Logo.wmp" is shown as "Logo".
            get { return Path.GetFileNameWithoutExtension(_fileInfo.Name); }
        }

        public override string Description
        {
            get { return _filename; }
        }

        public string Filename { get { return _filename; } }

        public override WatermarkProfile Profile
        {
            get
            {
                // A disposed profile counts as missing, so a read after Reload or after disposal
                // loads it from the file again.
                if (_profile == null || _profile.IsDisposed)
                    LoadProfile();
                return _profile;
            }
        }

        #endregion

        public void Redraw(Action<ProfileListItemViewModel> afterAction)
        {
            IsLoading = true;
            ThreadingHelper.Invoke(() =>
                                   {
                                       // The preview is disposed once it has been converted, so
                                       // only the BitmapImage reaches the callbacks.
                                       using (var preview = WatermarkProfile.LoadPreviewImageFromFile(_filename))
                                           return preview.ToBitmapImage();
                                   },
                                   p => {
                                       Image = p;
                                       // UpdateFileInfo returns without effect if no profile has
                                       // been loaded yet.
                                       UpdateFileInfo();
                                   }, ex => {
                                       // A preview that cannot be loaded removes the file from the
                                       // recent list.
                                       RecentFileHelper.DeleteRecentFile(_filename);
                                   }, () => {
                                       IsLoading = false;
                                       if (afterAction != null)
                                           afterAction(this);
                                   });
        }

        public void Reload(Action<ProfileListItemViewModel> afterAction)
        {
            IsLoading = true;
            if (_profile != null) {
                // If the disposed profile's file no longer exists, the item removes itself from
                // the start page and returns without calling afterAction.
                _profile.Dispose();
                if (!File.Exists(_profile.FileName)){
                    StartViewModel.ProfileListItems.Remove(this);
                    return;
                }    
            }
            // LoadProfile replaces _profile. If loading fails, the disposed instance stays, and
            // the next read of Profile tries again.
            ThreadingHelper.Invoke(LoadProfile, () => {
                IsLoading = false;
                if (afterAction != null)
                    afterAction(this);
                UpdateFileInfo();
            });
        }

        protected override void OnOpen()
        {
            StartViewModel.RefreshRecentProfiles(_filename);
            // Loading here makes the batch use the file's current content, even if a profile was
            // already loaded.
            LoadProfile();
            WatermarkProfile profile = Profile;
            // A failed load leaves null or the earlier disposed instance, and the wizard stays on
            // the start page.
            if (profile == null || profile.IsDisposed)
                return;
            Controller.Profile = profile;
            Controller.ShowViewModel<BatchListViewModel>();
        }

        protected override void OnEdit()
        {
            WatermarkProfile profile = Profile;
            if (profile == null)
                return;

            Controller.IsVisible = false;
            EditorWindow window = new EditorWindow(profile);
            bool? result = window.ShowDialog();
            Controller.IsVisible = true;
            // After a confirmed edit the in-memory profile is kept and only the preview is
            // redrawn; after a cancel, Reload discards the edited instance and loads the file
            // again.
            if (result.HasValue && result.Value)
            {
                Redraw(p => RequeryCommands());
                StartViewModel.RefreshRecentProfiles(_filename);
            }
            else
            {
                Reload(p => RequeryCommands());
            }
        }

        private void LoadProfile()
        {
            try
            {
                _profile = Profile<WatermarkProfile>.FromFile(_filename);
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so callers see the failure only as an
                // unchanged _profile.
                Singleton<Logger>.Instance.Error("Error when loading Profile.", ex);
            }
        }

        public void UpdateFileInfo()
        {
            // This does nothing before a profile is loaded or when the profile has no file name.
            if (_profile == null ||
                string.IsNullOrEmpty(_profile.FileName))
                return;

            // This uses the profile's FileName, while Description, Redraw and LoadProfile keep
            // using _filename.
            _fileInfo = new FileInfo(_profile.FileName);
            _lastWriteTime = _fileInfo.LastWriteTime;
            OnNotifyPropertyChanged("Title");
            OnNotifyPropertyChanged("Description");
        }
    }
}
