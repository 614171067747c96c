/*
 * Event data carrying the layer that became selected; only code in the same assembly can create
 * it.
 */
using System;
using GalriTia.GrfX.Framework.Composition;

namespace GalriTia.GrfX.Framework.UserControls
{
    public class LayerSelectionChangedEventArgs : EventArgs
    {
        private readonly Layer _selectedLayer;

        internal LayerSelectionChangedEventArgs(Layer selectedLayer)
        {
            _selectedLayer = selectedLayer;
        }

        public Layer SelectedLayer
        {
            get { return _selectedLayer; }
        }
    }
}
