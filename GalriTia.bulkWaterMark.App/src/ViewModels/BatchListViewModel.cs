/*
 * Backs the wizard page where the user builds the batch list of images to process. Commands add
 * files or a folder, remove or clear images, open a preview window, and move to other pages; the
 * list itself lives in Controller.BatchImages. Whether most commands are enabled depends on that
 * list, so while the page is active every change to the collection makes those commands re-query.
 * OnAdded, which OnProfileChanged also runs, selects the first layer group and renders small
 * previews of all groups, publishing them in one swap once every preview is done. The
 * preview-expanded flag is stored in the app's registry key.
 */
namespace GalriTia.bulkWaterMark.App.ViewModels
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;

    using GalriTia.bulkWaterMark.App.Helpers;

    using GalriTia.Common.Base;
    using GalriTia.Common.Extensions;
    using GalriTia.Common.Localization;
    using GalriTia.Common.Threading;
    using GalriTia.Common.UI.Base;
    using GalriTia.Common.UI.FileDialog;
    using GalriTia.Common.UI.Shell;

    using GalriTia.GrfX;
    using GalriTia.GrfX.Framework.Composition;
    using GalriTia.GrfX.Framework.Composition.Interfaces;
    using GalriTia.GrfX.Framework.Expressions;
    using GalriTia.GrfX.Framework.FileDialogs;

    /// <summary>
    /// The batch list view model.
    /// </summary>
    [WizardViewModelProperties(HelpPage = "HELP_BATCHLIST_PAGE")]
    public class BatchListViewModel : WizardViewModel
    {
        #region Fields

        /// <summary>
        /// Keyed by layer group. OnAdded replaces this dictionary with a new one rather than
        /// filling it, so bindings must re-read LayerGroupPreviews after its change notification.
        /// </summary>
        private Dictionary<IProfileEditorCompositionObject, BitmapImage> _layerGroupPreviews
            = new Dictionary<IProfileEditorCompositionObject, BitmapImage>();

        /// <summary>
        /// The constructor overwrites this with the registry value, which also defaults to true. A
        /// stored true matches this field and is skipped by the setter's guard, while a stored
        /// false goes through the setter.
        /// </summary>
        private bool _isPreviewExpanded = true;

        private LayerGroup _selectedLayerGroup;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BatchListViewModel"/> class.
        /// </summary>
        public BatchListViewModel()
        {
            // Going back to the start page is always allowed, because it has no CanExecute.
            this.OpenStartDialogCommand = new RelayCommand(this.ExecuteOpenStartDialogCommand);
            this.OpenProfileEditorDialogCommand = new RelayCommand(this.ExecuteOpenProfileEditorDialogCommand);
            // Output settings and DoIt share CanExecuteNextSteps, so neither is enabled until at
            // least one image is in the batch list.
            this.OpenOutputSettingsDialogCommand = new RelayCommand(
                this.ExecuteOpenOutputSettingsDialogCommand, this.CanExecuteNextSteps);
            this.DoItCommand = new RelayCommand(() => this.Controller.DoIt(true), this.CanExecuteNextSteps);
            this.AddImagesCommand = new RelayCommand(this.ExecuteAddImagesCommand);
            this.AddFolderCommand = new RelayCommand(this.ExecuteAddFolderCommand);
            // Takes the selection as a non-generic IEnumerable and casts it to BatchImageViewModel
            // when the command runs.
            this.RemoveImagesCommand = new RelayCommand<IEnumerable>(
                this.ExecuteRemoveImagesCommand, this.CanExecuteRemoveImagesCommand);
            this.ClearBatchListCommand = new RelayCommand(
                this.ExecuteClearBatchListCommand, this.CanExecuteClearBatchListCommand);
            this.DoubleClickBatchImageCommand = new RelayCommand<BatchImageViewModel>(
                this.ExecuteShowBatchImagePreviewCommand, this.CanExecuteShowBatchImagePreviewCommand);
            // Disabled for a null attribution; otherwise its Url is passed to Launcher.Start.
            this.OpenAttributionUrlCommand = new RelayCommand<ExpressionAttribution>(
                a => Launcher.Start(a.Url), a => a != null);

            // Load registry value;
            this.IsPreviewExpanded = Singleton<AppHelper>.Instance.GetAppRegistryKeyValue("IsPreviewExpanded", true);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the selected layer group.
        /// </summary>
        public LayerGroup SelectedLayerGroup
        {
            get
            {
                return this._selectedLayerGroup;
            }
            set
            {
                // There is no equality check, so even setting the same group raises a change
                // notification.
                this._selectedLayerGroup = value;
                this.OnNotifyPropertyChanged("SelectedLayerGroup");
            }
        }

        /// <summary>
        /// Gets a collection with layer group previews.
        /// </summary>
        public Dictionary<IProfileEditorCompositionObject, BitmapImage> LayerGroupPreviews
        {
            get
            {
                return this._layerGroupPreviews;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the preview is expanded.
        /// </summary>
        public bool IsPreviewExpanded
        {
            get
            {
                return this._isPreviewExpanded;
            }
            set
            {
                // This guard prevents a registry write and a change notification when the value
                // has not changed.
                if (this._isPreviewExpanded == value)
                {
                    return;
                }

                this._isPreviewExpanded = value;

                // Save registry value
                Singleton<AppHelper>.Instance.SetAppRegistryKeyValue("IsPreviewExpanded", value);
                // The notification is raised only after the new value has been saved.
                this.OnNotifyPropertyChanged("IsPreviewExpanded");
            }
        }

        /// <summary>
        /// Gets the open start dialog command.
        /// </summary>
        public IRelayCommand OpenStartDialogCommand { get; private set; }

        /// <summary>
        /// Gets the open profile editor dialog command.
        /// </summary>
        public IRelayCommand OpenProfileEditorDialogCommand { get; private set; }

        /// <summary>
        /// Gets the open output settings dialog command.
        /// </summary>
        public IRelayCommand OpenOutputSettingsDialogCommand { get; private set; }

        /// <summary>
        /// Gets the do it command.
        /// </summary>
        public IRelayCommand DoItCommand { get; private set; }

        /// <summary>
        /// Gets the add images command.
        /// </summary>
        public IRelayCommand AddImagesCommand { get; private set; }

        /// <summary>
        /// Gets the add folder command.
        /// </summary>
        public IRelayCommand AddFolderCommand { get; private set; }

        /// <summary>
        /// Gets the remove images command.
        /// </summary>
        public IRelayCommand RemoveImagesCommand { get; private set; }

        /// <summary>
        /// Gets the clear batch list command.
        /// </summary>
        public IRelayCommand ClearBatchListCommand { get; private set; }

        /// <summary>
        /// Gets the double click batch image command.
        /// </summary>
        public IRelayCommand DoubleClickBatchImageCommand { get; private set; }

        /// <summary>
        /// Gets the open attribution url command.
        /// </summary>
        public IRelayCommand OpenAttributionUrlCommand { get; private set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Override.
        /// </summary>
        public override void OnAdded()
        {
            // First() throws InvalidOperationException if the profile has no layer groups. The
            // first group is selected again each time the page is added or the profile changes.
            this.SelectedLayerGroup = this.Controller.Profile.LayerGroups.First();

            // Update layer group previews; the page gets them once all are rendered.
            var layerGroupPreviews = new Dictionary<IProfileEditorCompositionObject, BitmapImage>();

            // The first delegate builds the previews into a local dictionary, and the second
            // publishes them. The third logs any exception, so after a failure the previous
            // previews stay in place. The work is queued at DispatcherPriority.Background.
            ThreadingHelper.Invoke(
                () =>
                    {
                        // Create a renderer cache - if not already present
                        if (this.Controller.Profile.RendererCache == null)
                        {
                            // The cache is created only when missing and is then shared by every
                            // per-group Renderer below.
                            this.Controller.Profile.CreateRendererCache();
                        }

                        // Create previews for layer groups
                        foreach (LayerGroup layerGroup in this.Controller.Profile.LayerGroups)
                        {
                            // Each group gets its own Renderer, which is disposed after its
                            // preview, but all of them use the profile's cache.
                            using (Renderer renderer = new Renderer(null, this.Controller.Profile.RendererCache))
                            {
                                BitmapImage bitmapImage;
                                // The group's layers are passed in reverse of their stored order
                                // and rendered into a 32×32 thumbnail.
                                using (
                                    System.Drawing.Bitmap bitmap = renderer.RenderPreview(
                                        layerGroup.Layers.Reverse(), new System.Drawing.Size(32, 32)))
                                {
                                    // Only the converted BitmapImage is kept; the System.Drawing
                                    // bitmap is disposed when the using block ends.
                                    bitmapImage = bitmap.ToBitmapImage();
                                }

                                // Dictionary.Add throws on a duplicate key, which would end
                                // rendering through the error callback without publishing any
                                // previews.
                                layerGroupPreviews.Add(layerGroup, bitmapImage);
                            }
                        }
                    },
                () =>
                    {
                        // The whole dictionary is swapped before notifying, so views never see a
                        // partly filled set.
                        this._layerGroupPreviews = layerGroupPreviews;
                        this.OnNotifyPropertyChanged("LayerGroupPreviews");
                    },
                ex => Singleton<Logger>.Instance.Error("Error while rendering layer group previews.", ex),
                DispatcherPriority.Background);
        }

        /// <summary>
        /// Override.
        /// </summary>
        /// <param name="previousViewModel">
        /// The previous View Model.
        /// </param>
        public override void OnActivated(IWizardViewModel previousViewModel)
        {
            // Removing the handler before adding it keeps exactly one subscription even if the
            // page is activated twice without being deactivated.
            this.Controller.BatchImages.CollectionChanged -= this.InvalidateCanExecutes;
            this.Controller.BatchImages.CollectionChanged += this.InvalidateCanExecutes;
        }

        /// <summary>
        /// Override.
        /// </summary>
        public override void OnDeactivated()
        {
            // Unsubscribes so the commands stop tracking the batch list while another page is
            // shown.
            this.Controller.BatchImages.CollectionChanged -= this.InvalidateCanExecutes;
        }

        /// <summary>
        /// Override.
        /// </summary>
        public override void OnProfileChanged()
        {
            // The base handling runs first. OnAdded then reselects the first group and re-renders
            // previews for the new profile.
            base.OnProfileChanged();
            this.OnAdded();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Each add, remove or clear in the batch list lands here. For example, adding the first
        /// image makes CanExecuteNextSteps true, and the raised events let DoIt and output settings
        /// become enabled.
        /// </summary>
        private void InvalidateCanExecutes(object sender, System.EventArgs eventArgs)
        {
            this.AddFolderCommand.RaiseCanExecuteChanged();
            this.RemoveImagesCommand.RaiseCanExecuteChanged();
            this.ClearBatchListCommand.RaiseCanExecuteChanged();
            this.DoItCommand.RaiseCanExecuteChanged();
            this.DoubleClickBatchImageCommand.RaiseCanExecuteChanged();
            this.OpenOutputSettingsDialogCommand.RaiseCanExecuteChanged();
            this.OpenProfileEditorDialogCommand.RaiseCanExecuteChanged();
            this.OpenStartDialogCommand.RaiseCanExecuteChanged();
            this.RemoveImagesCommand.RaiseCanExecuteChanged();
        }

        #region Toolbar

        /// <summary>
        /// The list is emptied and the profile's caches are disposed before the app goes back to
        /// the previous page.
        /// </summary>
        private void ExecuteOpenStartDialogCommand()
        {
            this.Controller.ClearBatchImages();
            this.Controller.Profile.DisposeCaches();
            this.Controller.ShowPreviousViewModel();
        }

        private void ExecuteOpenProfileEditorDialogCommand()
        {
            this.Controller.ShowEditor();
        }

        private void ExecuteOpenOutputSettingsDialogCommand()
        {
            this.Controller.ShowViewModel<OutputSettingsViewModel>();
        }

        private bool CanExecuteNextSteps()
        {
            // One image gives 1 > 0, so the command is enabled; an empty list disables it.
            return this.Controller.BatchImages.Count > 0;
        }
        #endregion

        #region Batch list

        private void ExecuteAddImagesCommand()
        {
            string[] filenames;
            // The final two arguments are passed as null.
            bool dialogResult = Singleton<FileDialogHelper>.Instance.ShowDialog<ImageFileDialogType>(
                FileDialogMode.Open, out filenames, null, null);

            // If the dialog is cancelled, nothing is added.
            if (dialogResult)
            {
                // Add images
                BatchListHelper.AddImagesToBatchList(this.Controller.BatchImages, filenames, -1);
            }
        }

        private void ExecuteClearBatchListCommand()
        {
            // Clearing raises CollectionChanged, which disables this command again because Any()
            // becomes false.
            this.Controller.ClearBatchImages();
        }

        private bool CanExecuteClearBatchListCommand()
        {
            return this.Controller.BatchImages.Any();
        }

        private bool CanExecuteRemoveImagesCommand(IEnumerable selectedItems)
        {
            // A null or empty selection disables removal. Cast throws InvalidCastException if the
            // selection holds any item that is not a BatchImageViewModel.
            return selectedItems != null && selectedItems.Cast<BatchImageViewModel>().Any();
        }

        private void ExecuteRemoveImagesCommand(IEnumerable selectedItems)
        {
            // The selection is copied first, because removing items from BatchImages can change
            // the selection collection being enumerated.
            BatchImageViewModel[] selectedBatchImages = selectedItems.Cast<BatchImageViewModel>().ToArray();

            // Every image is deselected before removal, so no removed or remaining item stays
            // marked as selected.
            foreach (BatchImageViewModel batchImage in this.Controller.BatchImages)
            {
                batchImage.IsSelected = false;
            }

            foreach (BatchImageViewModel batchImage in selectedBatchImages)
            {
                // The underlying image is disposed before it leaves the list. Each Remove fires
                // CollectionChanged, which refreshes the commands.
                batchImage.BatchImage.Dispose();
                this.Controller.BatchImages.Remove(batchImage);
            }
        }

        private void ExecuteAddFolderCommand()
        {
            string path;
            // The dialog title comes from localization. If the user cancels, the method returns
            // without touching the list.
            if (!Singleton<FileDialogHelper>.Instance.ShowFolderDialog(
                out path,
                Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkApp", "Wizard.BatchList.AddFolder"),
                "AddBatchFolderDialog",
                null))
                return;

            // Add images
            BatchListHelper.AddImagesToBatchList(this.Controller.BatchImages, new[] { path }, -1);
        }

        #endregion

        #region Batch image preview

        private void ExecuteShowBatchImagePreviewCommand(BatchImageViewModel batchImage)
        {
            // The window receives the profile and the whole batch list, not only the
            // double-clicked image. ShowDialog blocks until the window is closed.
            Windows.PreviewWindow window = new Windows.PreviewWindow(this.Controller.Profile, this.Controller.BatchImages);
            window.ShowDialog();
        }

        private bool CanExecuteShowBatchImagePreviewCommand(BatchImageViewModel batchImage)
        {
            // Only a loaded, selected image without an error can be previewed; a null argument
            // disables the command.
            return batchImage != null && !batchImage.IsLoading && batchImage.IsSelected && !batchImage.HasError;
        }
        #endregion
        #endregion
    }
}
