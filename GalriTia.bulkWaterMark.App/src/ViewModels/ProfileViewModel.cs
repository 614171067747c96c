/*
 * Mirrors a watermark profile's layer groups as LayerGroupViewModel objects and sends preview
 * images from the profile's editor context to the matching view model. The constructor builds one
 * view model per existing group and subscribes to both the model collection and the context event.
 * The collection handler then keeps the two collections in step as groups are added or removed. A
 * preview event finds its target by searching groups, then layers, then placeholder layers.
 * Dispose releases the child view models and unhooks both handlers.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.Common.Base;
using GalriTia.Common.Extensions;
using GalriTia.Common.UI.Base;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.Framework.Composition.Interfaces;
using GalriTia.GrfX.Framework.UserControls;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    public class ProfileViewModel : ViewModelBase<WatermarkProfile>, IDisposable
    {
        /// <summary>
        /// Held so that Dispose unsubscribes from the same context object the constructor
        /// subscribed to.
        /// </summary>
        private ProfileEditorContext profileEditorContext;

        public ProfileViewModel(WatermarkProfile profile)
        {
            Model = profile;
            profileEditorContext = Model.ProfileEditorContext;
            // The remove-then-add pair ensures this instance holds at most one subscription to the
            // event.
            profileEditorContext.SelectedCompositionObjectPreviewChanged -= OnSelectedCompositionObjectPreviewChanged;
            profileEditorContext.SelectedCompositionObjectPreviewChanged += OnSelectedCompositionObjectPreviewChanged;

            Model.LayerGroups.CollectionChanged -= OnLayerGroupsChanged;
            Model.LayerGroups.CollectionChanged += OnLayerGroupsChanged;
            LayerGroups = new ObservableCollection<LayerGroupViewModel>();
            Model.LayerGroups.ForEach(g => LayerGroups.Add(new LayerGroupViewModel(g)));
        }

        public ObservableCollection<LayerGroupViewModel> LayerGroups { get; private set; }

        public void Dispose()
        {
            LayerGroups.DisposeAndClear();
            profileEditorContext.SelectedCompositionObjectPreviewChanged -= OnSelectedCompositionObjectPreviewChanged;
            Model.LayerGroups.CollectionChanged -= OnLayerGroupsChanged;
        }

        public ICompositionObjectViewModel GetViewModelForCompositionObject(IProfileEditorCompositionObject compositionObject)
        {
            // SingleOrDefault throws if two view models wrap the same object, so each model object
            // must appear only once in the tree.
            var layerGroupViewModel = LayerGroups.SingleOrDefault(g => g.Model == compositionObject);
            if (layerGroupViewModel != null)
            {
                return layerGroupViewModel;
            }
            var layerViewModel = LayerGroups.SelectMany(g => g.Layers).SingleOrDefault(l => l.Model == compositionObject);
            if (layerViewModel != null)
            {
                return layerViewModel;
            }
            // Placeholder layers are searched last; null is returned when no group, layer or
            // placeholder wraps the object.
            return LayerGroups
                .SelectMany(g => g.Layers
                    .SelectMany(l => l.PlaceholderLayers))
                .SingleOrDefault(l => l.Model == compositionObject);
        }

        private void OnLayerGroupsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A Move or Replace carries both old and new items, so it is handled as a removal
            // followed by an insertion.
            if (e.OldItems != null)
            {
                // Each removed group must have exactly one view model, or Single throws; that view
                // model is taken out through DisposeAndRemove.
                e.OldItems.OfType<LayerGroup>().ForEach(g => LayerGroups.DisposeAndRemove(LayerGroups.Single(v => v.Model == g)));
            }
            if (e.NewItems != null)
            {
                // The new view model goes in at the event's NewStartingIndex, so the view list
                // matches the model's position for an added group.
                e.NewItems.OfType<LayerGroup>().ForEach(g => LayerGroups.Insert(e.NewStartingIndex, new LayerGroupViewModel(g)));
            }
        }

        private void OnSelectedCompositionObjectPreviewChanged(object sender, SelectedCompositionObjectPreviewChangedEventArgs e)
        {
            // Events with no object, or whose object is not in this profile's tree, leave every
            // preview unchanged.
            if (e.CompositionObject == null)
            {
                return;
            }
            var viewModel = GetViewModelForCompositionObject(e.CompositionObject);
            if (viewModel == null)
            {
                return;
            }
            // The event image is converted with ToBitmapImage before it is assigned to the view
            // model's Preview.
            viewModel.Preview = e.Image.ToBitmapImage();
        }
    }
}
