/*
 * Declares the contract for an item that can draw itself into a Bitmap through Render. It also
 * exposes a stable id, visibility and selection flags, a rectangle, angle and transparency, a list
 * of image effects, switches for re-rendering and effects, its render context, plug-in and group,
 * and Invalidate.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;

using GalriTia.Common.Base;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Interfaces;
using GalriTia.GrfX.ImageFX;

namespace GalriTia.GrfX.Framework.Composition
{
    public interface IRenderable : IPropertyObject
    {
        Guid RenderableId { get; }
        Bitmap Render();
        
        bool IsVisible { get; }
        bool IsSelected { get; }

        RectangleF Rectangle { get; }
        Int32 Angle { get; }
        int Transparency { get; }

        ObservableCollection<ImageEffectBase> ImageFX{ get; }

        bool DisableReRender { get; }

        IRenderContext RenderContext { get; set; }

        bool DisableImageFX { get; set; }

        IPlugIn PlugIn { get; }

        IRenderableGroup RenderableGroup { get; }

        Boolean TrimTransparentPixels { get; }

        void Invalidate();
    }
}
