/*
 * Event data that carries the layer whose expression popup button was clicked; only this assembly
 * can create it.
 */
using System;
using GalriTia.GrfX.Framework.Composition;

namespace GalriTia.GrfX.Framework.UserControls
{
    public class ExpressionPopupButtonClickedEventArgs : EventArgs
    {
        internal ExpressionPopupButtonClickedEventArgs(Layer layer)
        {
            SelectedLayer = layer;
        }

        public Layer SelectedLayer { get; private set; }
    }
}
