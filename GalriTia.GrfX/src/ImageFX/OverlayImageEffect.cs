/*
 * Applies a native overlay effect configured by a single brush, which is gold by default.
 * OnCreateNativeImageEffect allocates the native struct, and OnUpdateNativeImageEffect writes the
 * current brush pointer into it. Disposal releases the brush first and then the base class.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.ImageFX;

namespace GalriTia.GrfX.ImageFX
{
    [ImageEffectOrder(0)]
    public class OverlayImageEffect : ImageEffectBase, IDisposable
    {
        protected override IntPtr OnCreateNativeImageEffect()
        {
            return ImageEffectFilters.Allocate<NativeOverlayImageEffect>();
        }

        protected override void OnUpdateNativeImageEffect(IntPtr nativeOverlayImageEffectPtr)
        {
            unsafe
            {
                NativeOverlayImageEffect* native = (NativeOverlayImageEffect*)nativeOverlayImageEffectPtr;
                // A null Brush makes this throw NullReferenceException.
                native->brush.pCoreBrush = Brush.NativeBrush;
            }
        }

        public OverlayImageEffect() : base()
        {
            InitializeProperty("Brush", new XBrush(Color.Gold));
        }

        private void ReleaseBrush()
        {
            // Reading through the property means the brush current at disposal is the one
            // disposed, including one set after construction.
            IDisposable brush = Brush;
            if (brush != null)
                brush.Dispose();
        }

        [ImageEffectInvalidation(ImageEffectInvalidationMode.RenderOnly)]
        [XmlElement("Brush")]
        public XBrush Brush
        {
            get { return GetProperty<XBrush>("Brush"); }
            set { SetProperty("Brush", value); }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseBrush();
                }
                finally
                {
                    // Because this sits in finally, the base class is disposed even if disposing
                    // the brush throws.
                    base.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
