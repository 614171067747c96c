/*
 * Mirrors a layer group's layers into an observable list of layer view models, leaving out layers
 * marked as in a placeholder. The constructor subscribes to the model's Layers collection changes
 * and builds the first list in model order. OnLayersChanged then drops the view models of removed
 * layers and inserts new ones at positions that follow the model order. Layers added after
 * construction are also watched, so one whose IsInPlaceholder turns true is taken out of the list.
 * Dispose clears the list and unhooks the collection handler.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Linq;
using GalriTia.Common.Base;
using GalriTia.Common.Extensions;
using GalriTia.GrfX.Framework.Composition;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    /// <summary>
    /// View model of <see cref="LayerGroup"/>.
    /// </summary>
    public class LayerGroupViewModel : CompositionObjectViewModelBase<LayerGroup>, IDisposable
    {
        public LayerGroupViewModel(LayerGroup layerGroup)
        {
            Model = layerGroup;

            // Removing before adding leaves the handler attached exactly once.
            Model.Layers.CollectionChanged -= OnLayersChanged;
            Model.Layers.CollectionChanged += OnLayersChanged;

            Layers = new ObservableCollection<LayerViewModel>();
            Model.Layers.
                Where(l => !l.IsInPlaceholder).
                ForEach(l => Layers.Add(new LayerViewModel(l)));
        }

        public ObservableCollection<LayerViewModel> Layers { get; private set; }

        #region IDisposable

        public void Dispose()
        {
            Layers.Clear();
            // Unhooking stops the model's collection from calling back into this instance after
            // disposal.
            Model.Layers.CollectionChanged -= OnLayersChanged;
        }

        #endregion

        #region Collection changed event handler

        private void OnLayersChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Old items are handled before new ones, so for a move or replace the old view model
            // is gone before the new position is counted.
            if (e.OldItems != null)
            {
                e.OldItems.OfType<Layer>().ForEach(l =>
                {
                    // A layer in a placeholder has no view model, so nothing is removed for it.
                    LayerViewModel viewModel = Layers.SingleOrDefault(v => v.Model == l);
                    if (viewModel != null)
                        Layers.DisposeAndRemove(viewModel);
                    l.PropertyChanged -= OnLayerPropertyChanged;
                });
            }

            if (e.NewItems != null)
            {
                // For example, with model layers A (in a placeholder), B, C and a new D at the
                // end, the layers before D that are not in a placeholder are B and C, so D is
                // inserted at index 2, after C.
                e.NewItems.OfType<Layer>().ForEach(l =>
                {
                    // The list leaves out layers in a placeholder, so a new layer goes after the
                    // listed layers that come before it in the model (each new layer in turn, so
                    // several keep their order).
                    Layers.Insert(Model.Layers.TakeWhile(m => m != l).Count(m => !m.IsInPlaceholder), new LayerViewModel(l));
                    // Removing first keeps one subscription if the same layer object is added
                    // again.
                    l.PropertyChanged -= OnLayerPropertyChanged;
                    l.PropertyChanged += OnLayerPropertyChanged;
                });
            }
        }

        private void OnLayerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsInPlaceholder becoming true is acted on; a layer that leaves a placeholder is
            // not added back here.
            if (e.PropertyName != "IsInPlaceholder")
                return;


            Layer layer = (Layer)sender;
            if (!layer.IsInPlaceholder)
                return;

            LayerViewModel viewModel = Layers.SingleOrDefault(l => l.Model == layer);
            if (viewModel != null)
                Layers.Remove(viewModel);
        }
        #endregion

    }
}
