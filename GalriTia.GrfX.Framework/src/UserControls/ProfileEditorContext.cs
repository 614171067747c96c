/*
 * Render context that links a Profile to the WinForms profile editor showing it. It forwards
 * selection, previews, renderer cache and the preview-changed event to the editor. It also
 * re-raises editor selection changes as SelectedLayer and SelectedLayerGroup notifications.
 * Instances come only from CreateContext, which stores the context on the profile; Dispose undoes
 * that link.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using GalriTia.Common.Base;
using GalriTia.Common.Extensions;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.Framework.Composition.Interfaces;
using GalriTia.GrfX.Interfaces;

namespace GalriTia.GrfX.Framework.UserControls
{
    public class ProfileEditorContext : NotificationObject, IRenderContext
    {
        private ProfileEditorWinFormsControl _profileEditor;

        private ProfileEditorContext(ProfileEditorWinFormsControl profileEditor, Profile profile)
        {
            _profileEditor = profileEditor;
            _profileEditor.PropertyChanged += OnProfileEditorPropertyChanged;
            Profile = profile;
        }

        public Profile Profile { get; private set; }

        public Image CompositionObjectPreview
        {
            get { return _profileEditor.SelectedCompositionObjectPreview; }
        }

        public Dictionary<IProfileEditorCompositionObject, Bitmap> CompositionObjectPreviews
        {
            get { return _profileEditor.CompositionObjectPreviews; }
        }

        public bool IsLayerBeingModifiedBySelectors
        {
            // This is the only member that checks for a null editor, so it returns false after
            // Dispose where the others would throw.
            get { return _profileEditor != null && _profileEditor.IsSelectedLayerBeingModifiedBySelectors; }
        }

        public RendererCache RendererCache
        {
            get { return _profileEditor.RendererCache; }
        }

        /// <summary>
        /// Uses the larger of canvas and host size in each dimension. A 800x600 canvas in a
        /// 1024x500 host gives 1024x600.
        /// </summary>
        public SizeF RenderSize
        {
            get
            {
                var profileSize = Profile.CanvasSize;
                var width = profileSize.Width > _profileEditor.Host.ActualWidth ? profileSize.Width : (float)_profileEditor.Host.ActualWidth;
                var height = profileSize.Height > _profileEditor.Host.ActualHeight ? profileSize.Height : (float)_profileEditor.Host.ActualHeight;
                return new SizeF(width, height);
            }
        }

        public Layer SelectedLayer
        {
            get { return _profileEditor.SelectedLayer; }
            set { _profileEditor.SelectedLayer = value; }
        }

        /// <summary>
        /// When nothing is selected it falls back to the profile's first layer group, or null if
        /// the profile has none.
        /// </summary>
        public LayerGroup SelectedLayerGroup
        {
            get
            {
                if (_profileEditor.SelectedCompositionObject == null)
                {
                    return Profile.LayerGroups.FirstOrDefault();
                }
                return _profileEditor.SelectedLayerGroup;
            }
        }

        public void Invalidate()
        {
            // The profile's cached bitmap is cleared first so that the repaint draws again instead
            // of reusing the stale cached image.
            Profile.RendererCache.ClearCachedBitmap();
            _profileEditor.Invalidate();
        }

        /// <summary>
        /// Needs the editor to already show this profile; otherwise it throws
        /// InvalidOperationException and leaves the profile unchanged.
        /// </summary>
        internal static void CreateContext(Profile profile, ProfileEditorWinFormsControl profileEditor)
        {
            if (profileEditor.Profile != profile)
            {
                throw new InvalidOperationException();
            }
            profile.ProfileEditorContext = new ProfileEditorContext(profileEditor, profile);
        }

        /// <summary>
        /// Subscriptions go straight to the editor's event; after Dispose they are silently
        /// ignored.
        /// </summary>
        public event EventHandler<SelectedCompositionObjectPreviewChangedEventArgs> SelectedCompositionObjectPreviewChanged
        {
            add
            {
                if (_profileEditor != null)
                {
                    _profileEditor.SelectedCompositionObjectPreviewChanged += value;
                }
            }
            remove
            {
                if (_profileEditor != null)
                {
                    _profileEditor.SelectedCompositionObjectPreviewChanged -= value;
                }
            }
        }

        /// <summary>
        /// A change of the editor's selected composition object affects both derived selections, so
        /// both notifications are raised.
        /// </summary>
        private void OnProfileEditorPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            if (eventArgs.PropertyName == "SelectedCompositionObject")
            {
                OnNotifyPropertyChanged("SelectedLayer");
                OnNotifyPropertyChanged("SelectedLayerGroup");
            }
        }

        /// <summary>
        /// Clears the profile's link to this context before dropping the profile reference, then
        /// detaches from the editor so that its events no longer reach this object.
        /// </summary>
        internal void Dispose()
        {
            Profile.ProfileEditorContext = null;
            Profile = null;
            _profileEditor.PropertyChanged -= OnProfileEditorPropertyChanged;
            _profileEditor.RemoveEventHandler("SelectedCompositionObjectPreviewChanged", null);
            _profileEditor = null;
        }
    }
}
