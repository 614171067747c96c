/*
 * A start-page entry that creates a new watermark profile in the editor window. Profile returns a
 * fresh WatermarkProfile on every read, so each method reads it once and keeps that instance. Open
 * and Edit both hide the wizard and show the editor modally. They act only if the dialog returned
 * true and the profile has a file name. In that case the file is added to the recent profiles and
 * wrapped in a ProfileListItemViewModel; Open then reloads that item and moves the wizard to the
 * batch list with the reloaded profile, while Edit only redraws the item's preview.
 */
using System.Windows;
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
    [LocalizedObject("Wizard.NewWatermark", Module = "bulkWaterMarkApp")]
    public class NewProfileListItemViewModel : ProfileListItemViewModelBase
    {
        public NewProfileListItemViewModel(StartViewModel parent)
            : base(parent)
        {
        }

        public override WatermarkProfile Profile
        {
            // Reading this twice gives two separate profiles.
            get { return new WatermarkProfile(); }
        }

        protected override void OnOpen()
        {
            // The wizard is hidden while the editor dialog is open and shown again once it closes.
            Controller.IsVisible = false;
            WatermarkProfile profile = Profile;
            EditorWindow window = new EditorWindow(profile);
            bool? result = window.ShowDialog();
            Controller.IsVisible = true;
            if (result.HasValue && result.Value && !string.IsNullOrEmpty(profile.FileName))
            {
                StartViewModel.RefreshRecentProfiles(profile.FileName);
                var item = new ProfileListItemViewModel(StartViewModel, profile.FileName);
                item.Reload(p =>
                {
                    RequeryCommands();
                    Controller.Profile = p.Profile;
                    // The batch list works on the profile reloaded from the saved file, not on the
                    // edited instance.
                    Controller.ShowViewModel<BatchListViewModel>();
                });
            }

            // The edited in-memory instance is disposed whatever the dialog result.
            profile.Dispose();
        }

        protected override void OnEdit()
        {
            Controller.IsVisible = false;
            WatermarkProfile profile = Profile;
            EditorWindow window = new EditorWindow(profile);
            bool? result = window.ShowDialog();
            Controller.IsVisible = true;
            if (result.HasValue && result.Value && !string.IsNullOrEmpty(profile.FileName))
            {
                StartViewModel.RefreshRecentProfiles(profile.FileName);
                var item = new ProfileListItemViewModel(StartViewModel, profile.FileName);
                item.Redraw(p => RequeryCommands());
            } else {
               // Here the profile is disposed only when the editor was cancelled or no file name
               // was set.
               profile.Dispose();                
            }
        }
    }

}
