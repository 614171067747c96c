/*
 * Drives the small watermark preview in the settings control: a single preview image is rendered
 * through an ImageGenerator and published as a BitmapImage for binding. Rendering is triggered by
 * control load, visibility change, window activation and a DispatcherTimer whose interval is
 * shortened when the profile changes and reset to one minute after each successful render. The
 * source image is either a shared transparent placeholder or a BatchImage owned by this class,
 * which disposes the previous one whenever a new one is set. Cleanup is marshalled to the UI
 * thread and guarded by a disposed flag that also stops pending renders.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using GalriTia.bulkWaterMark.App.UserControls;
using GalriTia.bulkWaterMark.App.Windows;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.bulkWaterMark.Core.Generators;
using GalriTia.Common.Base;
using GalriTia.Common.Extensions;
using GalriTia.Common.Threading;
using GalriTia.Common.UI.Base;
using GalriTia.GrfX;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.Framework.Generators;
using GalriTia.GrfX.Framework.IO.InputReaders;
using GalriTia.GrfX.Helpers;
using GalriTia.bulkWaterMark.Core.Licensing;

#pragma warning disable 1591

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    public class WatermarkSettingsViewModel : NotificationObject, IDisposable
    {
        #region Properties and Fields

        /// <summary>
        /// Set once by Dispose; pending UI-thread render callbacks check it and do nothing
        /// afterwards.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Placeholder used when no real image is loaded; it lives as long as this object and is
        /// only disposed in Dispose, never when replaced.
        /// </summary>
        private readonly BatchImage _transparentPreviewImage;
        /// <summary>
        /// Thumbnail size for every preview source, also the size of the transparent placeholder.
        /// </summary>
        private readonly System.Drawing.Size PreviewSize = new System.Drawing.Size(175, 140);
        readonly WatermarkSettingsControl _control;
        Window _window;
        WatermarkProfile _profile;
        RendererCache _cache;
        ImageGenerator _imageGenerator;
        BitmapImage _previewImage;
        /// <summary>
        /// Fires at ApplicationIdle priority, so a tick waits until the UI is idle; RenderPreview
        /// sets it back to one minute after rendering.
        /// </summary>
        readonly DispatcherTimer _timer;

        public WatermarkProfile Profile
        {
            get { return _profile; }
        }

        public BitmapImage PreviewImage
        {
            get { return _previewImage; }
            // Setting it also notifies the corner button sizes because both are derived from this
            // image.
            private set
            {
                _previewImage = null;
                _previewImage = value;
                OnNotifyPropertyChanged("PreviewImage");
                OnNotifyPropertyChanged("CornerButtonWidth");
                OnNotifyPropertyChanged("CornerButtonHeight");
            }
        }

        /// <summary>
        /// Owns the current preview source: replacing it disposes the old one unless that was the
        /// shared placeholder.
        /// </summary>
        private BatchImage OriginalPreviewImage
        {
            get { return _originalPreviewImage; }
            set
            {
                if (_originalPreviewImage != null && _originalPreviewImage != _transparentPreviewImage)
                    _originalPreviewImage.Dispose();

                _originalPreviewImage = value;

                // The expression resolver is only pointed at real images; ClearPreviewImage resets
                // it itself when switching back to the placeholder.
                if (_originalPreviewImage != _transparentPreviewImage)
                    _profile.ExpressionResolver.CurrentBatchImage = _originalPreviewImage;

                // Whether the preview window can open depends on this image, see
                // CanExecuteShowPreviewWindow.
                ShowPreviewWindow.RaiseCanExecuteChanged();
            }
        }

        BatchImage _originalPreviewImage;
        string _previewFilename;
        public string PreviewFilename {
            get { return _previewFilename;}
        }
        
        /// <summary>
        /// A third of the pixel size by integer division, e.g. the 175 x 140 placeholder gives 58 x
        /// 46; zero before any preview exists.
        /// </summary>
        public double CornerButtonWidth
        {
            get { return _previewImage != null ? _previewImage.PixelWidth / 3 :0; }
        }
        public double CornerButtonHeight
        {
            get { return _previewImage != null ? _previewImage.PixelHeight / 3 : 0; }
        }

        public bool IsAutoScaleEnabled
        {
            get { return !Profile.HasBatchImageReplacementLayer; }
        }

        /// <summary>
        /// Needs both the licensed feature and a profile without a batch image replacement layer.
        /// </summary>
        public bool IsPositionModeSelectorEnabled
        {
            get { return LicenseHelper.Instance.LicenseInfo.IsFeatureEnabled((GrfXLicenseFeatures)LicenseFeatures.AdvancedPositionModes) && !Profile.HasBatchImageReplacementLayer; }
        }

        public IRelayCommand ShowTransparencyPopup { get; private set; }
        public IRelayCommand ShowPreviewWindow { get; private set; }
        public IRelayCommand ShowEditorWindow { get; private set; }

        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// The order matters: the profile and commands must exist before the first RenderPreview at
        /// the end, and the placeholder must be built before PreviewImage is read.
        /// </summary>
        public WatermarkSettingsViewModel(WatermarkSettingsControl control, WatermarkProfile profile)
        {
            _control = control;
            // The control may not be in a window yet, so this can leave _window null;
            // OnControlIsLoaded tries again.
            GetWindow();

            _profile = profile;
            _profile.PropertyObjectChanged += OnProfileChanged;
            _control.Loaded += OnControlIsLoaded;
            _control.IsVisibleChanged += OnControlIsVisibleChanged;

            ShowTransparencyPopup = new RelayCommand<Button>(ExecuteShowTransparencyPopup);
            ShowPreviewWindow = new RelayCommand(ExecuteShowPreviewWindow, CanExecuteShowPreviewWindow);
            ShowEditorWindow = new RelayCommand(ExecuteShowEditorWindow, CanExecuteShowEditorWindow);
           
            _cache = new RendererCache(this);
            // IsPreview marks this generator as rendering previews rather than batch output.
            _imageGenerator = new ImageGenerator(profile, _cache) { IsPreview = true };
            _timer = new DispatcherTimer(DispatcherPriority.ApplicationIdle)
            {
                //Don't start the timer now, in case we end up resetting the interval later.
                Interval = new TimeSpan(0, 0, 1, 0, 0)
            };

            _timer.Tick += RenderPreview;

            // Only a visible control runs the timer; OnControlIsVisibleChanged starts and stops it
            // later.
            if (_control.IsVisible)
                _timer.Start();

            _transparentPreviewImage = new BatchImage(new Bitmap(PreviewSize.Width, PreviewSize.Height, PixelFormat.Format32bppPArgb), "");
            PreviewImage = _transparentPreviewImage.Image.ToBitmapImage();
          
            // Renders nothing unless the control is already loaded, visible and in an active
            // window.
            RenderPreview(this, EventArgs.Empty);
        }

        ~WatermarkSettingsViewModel()
        {
            Dispose();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Looks up the hosting window once; after it is found further calls return at once.
        /// </summary>
        void GetWindow()
        {
            if (_window != null)
                return;

            _window = _control.FindVisualAncestor<Window>();

            if (_window == null)
                return;

            //Remove event handler, just in case.
            _window.Activated -= OnWindowIsActivated;
            // Removing first keeps a repeated call from attaching the handler twice.
            _window.Activated += OnWindowIsActivated;
        }

        /// <summary>
        /// Changes only shorten the timer interval rather than rendering directly, so a burst of
        /// changes is collapsed into one render at the next tick: 10 ms for WatermarkSettings
        /// changes, 300 ms for any other object.
        /// </summary>
        void OnProfileChanged(object sender, PropertyObjectChangedEventArgs propertyObjectChangedEventArgs)
        {
            //The batch image changed, re-generate it immediately.
            if (propertyObjectChangedEventArgs.Object is WatermarkSettings == false)
            {
                _timer.Interval = new TimeSpan(0, 0, 0, 0, 300);
            }
            else
            {
                _timer.Interval = new TimeSpan(0, 0, 0, 0, 10);
            }

            // Adding or removing a BatchImageReplacementLayer changes the two derived enable
            // flags, so their bindings are refreshed.
            bool replacementLayerAddedOrRemoved =
                (propertyObjectChangedEventArgs.NewItems != null &&
                 propertyObjectChangedEventArgs.NewItems
                                               .OfType<BatchImageReplacementLayer>()
                                               .Any()) ||
                (propertyObjectChangedEventArgs.OldItems != null &&
                 propertyObjectChangedEventArgs.OldItems
                                               .OfType<BatchImageReplacementLayer>()
                                               .Any());

            if (replacementLayerAddedOrRemoved)
            {
                OnNotifyPropertyChanged("IsAutoScaleEnabled");
                OnNotifyPropertyChanged("IsPositionModeSelectorEnabled");
            }
        }

        void OnControlIsLoaded(object sender, EventArgs e)
        {
            GetWindow();
            RenderPreview(this, EventArgs.Empty);
        }

        void OnControlIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The timer runs only while the control is visible. The profile editor, which hides the
            // wizard, lets go of the profile's subscribers when it closes: the preview follows it again.
            if ((bool)e.NewValue)
            {
                // Removing before adding prevents a duplicate subscription if the handler is still
                // attached.
                _profile.PropertyObjectChanged -= OnProfileChanged;
                _profile.PropertyObjectChanged += OnProfileChanged;
                _timer.Start();
            }
            else
                _timer.Stop();

            RenderPreview(this, EventArgs.Empty);
        }

        void OnWindowIsActivated(object sender, EventArgs e)
        {
            RenderPreview(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called from the timer and from events; it exits unless the control is visible, loaded
        /// and in the active window, so hidden or background previews cost nothing.
        /// </summary>
        void RenderPreview(object sender, EventArgs eventArgs)
        {
            if (!_control.IsVisible ||  !_control.IsLoaded || _window == null || !_window.IsActive)
                return;
            
            // Falls back to the placeholder so a render always has a source image.
            if (OriginalPreviewImage == null)
                OriginalPreviewImage = _transparentPreviewImage;
            
            ThreadingHelper.InvokeInUi(
                () =>
                {
                    if (_isDisposed)
                        return;

                    try
                    {
                        // On failure the catch below logs and retries in three seconds instead of
                        // the usual one minute.
                        var image = _imageGenerator.RenderSingleImage(_originalPreviewImage, InterpolationMode.Default, clearTransparent: true);
                        var result = image.ToBitmapImage();

                        // The generator may return the source bitmap itself; disposing that would
                        // destroy the preview source, so only a separate result is disposed.
                        if (_originalPreviewImage.Image != image)
                            image.Dispose();

                        PreviewImage = result;

                        // Back to the idle rate until a profile change or new image shortens it
                        // again.
                        _timer.Interval = new TimeSpan(0, 0, 1, 0, 0);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.Error("Error while rendering preview.", ex);
                        _timer.Interval = new TimeSpan(0, 0, 0, 3, 0);
                    }
                });
        }

        /// <summary>
        /// Builds a popup below the pressed button that closes when the user clicks elsewhere.
        /// </summary>
        void ExecuteShowTransparencyPopup(Button button)
        {
            Popup popup = new Popup();
            popup.PlacementTarget = button;
            popup.Placement = PlacementMode.Bottom;
            popup.PopupAnimation = PopupAnimation.Fade;
            popup.StaysOpen = false;
            popup.AllowsTransparency = true;

            TransparencySlider transparencySlider = new TransparencySlider();

            // Binds to the layer group selected in the profile editor when one is open, otherwise
            // to the one selected in this control.
            transparencySlider.DataContext = Profile.ProfileEditorContext != null
                                                 ? Profile.ProfileEditorContext.SelectedLayerGroup.Settings 
                                                 : _control.SelectedLayerGroup.Settings;
            popup.Child = transparencySlider;
            popup.IsOpen = true;
        }

        /// <summary>
        /// Prefers the selected batch images; otherwise opens a new full BatchImage read from the
        /// preview's file, not the thumbnail-sized one.
        /// </summary>
        void ExecuteShowPreviewWindow()
        {
            PreviewWindow previewWindow;
            if(_control.BatchImageViewModels != null && _control.BatchImageViewModels.Any(b=>b.IsSelected))
            {
                previewWindow = new PreviewWindow(_profile, _control.BatchImageViewModels);
            }
            else
            {
                previewWindow = new PreviewWindow(_profile, new BatchImage(_originalPreviewImage.Filename) { AutoRotate = true });
            }
            

            previewWindow.ShowDialog();
        }

        /// <summary>
        /// Matches ExecuteShowPreviewWindow: the file fallback needs a filename, so the placeholder
        /// or a bitmap added without a filename requires a selected batch image.
        /// </summary>
        bool CanExecuteShowPreviewWindow()
        {
            // With only the transparent placeholder or an image without a file, the window needs
            // at least one selected batch image.
            if (_originalPreviewImage == _transparentPreviewImage ||
                (_originalPreviewImage != null && string.IsNullOrEmpty(_originalPreviewImage.Filename)))
            {
                if (_control.BatchImageViewModels != null)
                    return _control.BatchImageViewModels.Any(b => b.IsSelected);
                return false;
            }

            return true;
        }

        void ExecuteShowEditorWindow()
        {
            // The editor works on a copy read from the profile's file, so the live profile is
            // untouched unless the dialog is accepted.
            var editorWindow = new EditorWindow(WatermarkProfile.FromFile(_profile.FileName));

            var result = editorWindow.ShowDialog();

            // A closed or cancelled dialog returns null or false, and nothing is reloaded.
            if (result == null || result == false)
                return;

            EditorViewModel viewModel = editorWindow.DataContext as EditorViewModel;

            // The control gets a profile read again from the editor's saved file.
            if (viewModel != null && _profile != viewModel.Profile)
                _control.Profile = WatermarkProfile.FromFile(viewModel.Profile.FileName);
        }

        bool CanExecuteShowEditorWindow()
        {
            return _profile != null;
        }


        #endregion

        #region Public methods

        public void AddPreviewImage(Bitmap image)
        {
            // An empty filename means the preview window cannot fall back to a file for this
            // image.
            OriginalPreviewImage = new BatchImage(image, "") { Size = PreviewSize };

            RefreshCommands();
            if (_profile.ProfileEditorContext != null)
                _profile.ProfileEditorContext.Invalidate();
            // A zero interval makes the next idle tick render the new image right away.
            _timer.Interval = new TimeSpan(0, 0, 0, 0, 0);
        }

        /// <summary>
        /// Loading runs through ThreadingHelper.Invoke with three callbacks: the first builds the
        /// image, the second installs it, the third handles failure.
        /// </summary>
        public void AddPreviewImage(string filename)
        {
            _previewFilename = filename;
            ThreadingHelper.Invoke(
                () =>
                    {
                        BatchImage previewImage;
                        // Reuses an already loaded batch image with the same filename to avoid
                        // reading the file again.
                        BatchImage found = WizardController.Instance.BatchImages.Select(b => b.BatchImage).FirstOrDefault(
                            b=>b.Filename == filename);
                        if (found != null && found.OriginalImage != null)
                        {
                            // The preview works on a clone because OriginalPreviewImage disposes
                            // its image when replaced, which must not touch the shared batch
                            // image.
                            Bitmap clone = (Bitmap) found.OriginalImage.Clone();
                            previewImage =
                                new BatchImage(clone, found.Filename)
                                    {
                                        AutoRotate = true,
                                        Size = PreviewSize
                                    };
                        }
                        else
                        {
                            // A batch image not loaded yet is not shared: the preview reads the
                            // file itself.
                            previewImage = new BatchImage(filename) { AutoRotate = true, Size = PreviewSize };
                        }
                        // Set here as well as in the OriginalPreviewImage setter, so the resolver
                        // sees the image as soon as it is built.
                        _profile.ExpressionResolver.CurrentBatchImage = previewImage;
                        return previewImage;
                    },
                previewImage =>
                    {
                        OriginalPreviewImage = previewImage;
                        RefreshCommands();
                        if (_profile.ProfileEditorContext != null)
                            _profile.ProfileEditorContext.Invalidate();
                        if (_window != null)
                            _window.Activate(); //For modal use-case, need to switch away and then back to get the window
                        _timer.Interval = new TimeSpan(0, 0, 0, 0, 0);
                    },
                ex =>
                {
                    // Only image read errors fall back to the placeholder; other exceptions leave
                    // the current preview as it is.
                    if (ex is InputReaderException) //Couldn't load image
                        OriginalPreviewImage = _transparentPreviewImage;
                });

           
        }

        /// <summary>
        /// Clears the current preview image and renders transparent instead.
        /// </summary>
        public void ClearPreviewImage()
        {
            // The setter skips the resolver for the placeholder, so its contexts and current image
            // are cleared here first.
            _profile.ExpressionResolver.ResetContexts();
            _profile.ExpressionResolver.CurrentBatchImage = null;
            _previewFilename = null;
            OriginalPreviewImage = _transparentPreviewImage;
            RenderPreview(this, EventArgs.Empty);
        }

        /// <summary>
        /// Idempotent via _isDisposed; the finalizer calls it as well, and the actual unsubscribing
        /// and disposing happens on the UI thread.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
                return;

            _isDisposed = true;

            ThreadingHelper.InvokeInUi(
                () =>
                {
                    _timer.Stop();

                    if (_profile != null)
                        _profile.PropertyObjectChanged -= OnProfileChanged;

                    _control.IsVisibleChanged -= OnControlIsVisibleChanged;
                    _control.Loaded -= OnControlIsLoaded;
                    if (_window != null)
                        _window.Activated -= OnWindowIsActivated;

                    _imageGenerator = null;
                    // The generator is dropped before the cache it renders with is disposed.
                    _cache.Dispose();
                    _cache = null;

                    if (_transparentPreviewImage != null)
                        _transparentPreviewImage.Dispose();

                    if (_originalPreviewImage != null)
                        _originalPreviewImage.Dispose();
                });
        }

        /// <summary>
        /// Re-evaluates the CanExecute state of all three commands after the preview source or
        /// selection changes.
        /// </summary>
        private void RefreshCommands()
        {
            ShowTransparencyPopup.RaiseCanExecuteChanged();
            ShowPreviewWindow.RaiseCanExecuteChanged();
            ShowEditorWindow.RaiseCanExecuteChanged();
        }

        #endregion
    }
}
