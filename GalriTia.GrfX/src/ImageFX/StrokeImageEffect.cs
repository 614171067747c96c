/*
 * Configures a native stroke effect from four settings: width (serialized as Size), blur, mode and
 * brush, which default to 10, 2, Out and black. Each update writes all four into the native struct
 * in one pass. Width, mode and blur carry Full invalidation, while the brush carries RenderOnly.
 * Disposal releases the brush and then the base class, in a finally block.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.ImageFX;

namespace GalriTia.GrfX.ImageFX
{
    [ImageEffectOrder(3)]
    public class StrokeImageEffect : ImageEffectBase, IDisposable
    {
        protected override IntPtr OnCreateNativeImageEffect()
        {
            return ImageEffectFilters.Allocate<NativeStrokeImageEffect>();
        }

        protected override void OnUpdateNativeImageEffect(IntPtr nativeStrokeImageEffectPtr)
        {
            unsafe
            {
                NativeStrokeImageEffect* native = (NativeStrokeImageEffect*)nativeStrokeImageEffectPtr;
                native->strokeWidth = Width;
                // The enum is cast to Int32 because the native field holds its numeric value, so
                // renumbering StrokeMode changes what the native side receives.
                native->strokeMode = (Int32)Mode;
                native->blur = Blur;
                // A null Brush makes this throw NullReferenceException.
                native->brush.pCoreBrush = Brush.NativeBrush;
            }
        }

        public StrokeImageEffect() : base()
        {
            // These keys must match the strings the properties pass to GetProperty and
            // SetProperty.
            InitializeProperty("Width", 10);
            InitializeProperty("Blur", 2);
            InitializeProperty("Brush", new XBrush(Color.Black));
            InitializeProperty("Mode", StrokeMode.Out);
        }

        private void ReleaseBrush()
        {
            // The brush current at disposal is the one released, including one assigned after
            // construction.
            IDisposable brush = Brush;
            if (brush != null)
                brush.Dispose();
        }

        /// <summary>
        /// The value is serialized under the attribute name Size even though the property is called
        /// Width.
        /// </summary>
        [XmlAttribute("Size")]
        [ImageEffectInvalidation(ImageEffectInvalidationMode.Full)]
        public Int32 Width
        {
            get { return GetProperty<Int32>("Width"); }
            set { SetProperty("Width", value); }
        }

        [XmlElement("Brush")]
        [ImageEffectInvalidation(ImageEffectInvalidationMode.RenderOnly)]
        public XBrush Brush
        {
            get { return GetProperty<XBrush>("Brush"); }
            set { SetProperty("Brush", value); }
        }

        [XmlAttribute("Mode")]
        [ImageEffectInvalidation(ImageEffectInvalidationMode.Full)]
        public StrokeMode Mode
        {
            get { return GetProperty<StrokeMode>("Mode"); }
            set { SetProperty("Mode", value); }
        }

        [XmlAttribute("Blur")]
        [ImageEffectInvalidation(ImageEffectInvalidationMode.Full)]
        public Int32 Blur
        {
            get { return GetProperty<Int32>("Blur"); }
            set { SetProperty("Blur", value); }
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
