/*
 * Wraps a layer for display, with a preview bitmap and an observable list of view models for those
 * of its placeholders that hold a content layer. The constructor hooks every placeholder's
 * PropertyChanged and adds a row for each filled one. When a placeholder's ContentLayer changes,
 * its row is rebuilt or dropped. Because PlaceholderLayerViewModel derives from this class, each
 * row in turn lists the placeholders of its own content layer. Dispose unhooks the placeholder
 * handlers.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using GalriTia.Common.Base;
using GalriTia.Common.Extensions;
using GalriTia.GrfX.Framework.Composition;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    /// <summary>
    /// View model of <see cref="Layer"/>.
    /// </summary>
    public class LayerViewModel : CompositionObjectViewModelBase<Layer>, IDisposable
    {
        public LayerViewModel(Layer layer)
        {
            Model = layer;

            PlaceholderLayers = new ObservableCollection<PlaceholderLayerViewModel>();
            Model.Placeholders.ForEach(p =>
                {
                    // Empty placeholders are hooked too, so filling one later adds its row.
                    p.PropertyChanged -= OnPlaceholderPropertyChanged;
                    p.PropertyChanged += OnPlaceholderPropertyChanged;
                    if (p.ContentLayer != null)
                        PlaceholderLayers.Add(new PlaceholderLayerViewModel(p));
                });

            // The preview is taken once, from the editor context's previews for this layer, and is
            // not refreshed when the layer changes.
            Preview = layer.Profile.ProfileEditorContext.CompositionObjectPreviews[layer].ToBitmapImage();
        }

        public ObservableCollection<PlaceholderLayerViewModel> PlaceholderLayers { get; private set; }

        #region IDisposable

        public void Dispose()
        {
            // Only placeholders in the model at disposal time are unhooked, which matches those
            // hooked in the constructor as long as the set did not change.
            Model.Placeholders.ForEach(p => p.PropertyChanged -= OnPlaceholderPropertyChanged);
        }

        #endregion

        #region Placeholder property handler

        private void OnPlaceholderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "ContentLayer")
                return;

            Placeholder placeholder = (Placeholder)sender;
            // The placeholder's row goes; a non-null content layer gets a new one, so a replaced
            // layer is shown once.
            PlaceholderLayerViewModel viewModel = PlaceholderLayers.SingleOrDefault(p => p.Placeholder == placeholder);
            if (viewModel != null)
                PlaceholderLayers.DisposeAndRemove(viewModel);
            if (placeholder.ContentLayer != null)
                PlaceholderLayers.Add(new PlaceholderLayerViewModel(placeholder));
        }

        #endregion
    }
}
