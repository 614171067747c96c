/*
 * Glass image effect that reuses the bevel's native struct. It allocates a NativeBevelImageEffect
 * and writes Width, Angle and Blur to the same offsets BevelImageEffect uses, with the mode slot
 * fixed to In. Settings are named properties, serialised as XML attributes and marked for full
 * invalidation on change.
 */
using GalriTia.Common.Base;
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace GalriTia.GrfX.ImageFX
{
    [ImageEffectOrder(6)]
    public class GlassImageEffect : ImageEffectBase
    {
        protected override IntPtr OnCreateNativeImageEffect()
        {
            // Allocation is delegated to ImageEffectFilters.Allocate, with the same native struct
            // type the bevel effect allocates directly.
            return ImageEffectFilters.Allocate<NativeBevelImageEffect>();
        }

        /// <summary>
        /// This fills the same four 32-bit slots as BevelImageEffect in a different order. The
        /// offsets don't overlap, so the write order has no effect on the result.
        /// </summary>
        protected override void OnUpdateNativeImageEffect(IntPtr nativeBevelImageEffectPtr)
        {
            Marshal.WriteInt32(nativeBevelImageEffectPtr, 172, this.Width);
            Marshal.WriteInt32(nativeBevelImageEffectPtr, 180, this.Blur);
            // Mode is written as the fixed value In here instead of a user setting, at the same
            // offset the bevel effect uses for its mode.
            Marshal.WriteInt32(nativeBevelImageEffectPtr, 184, (int)BevelMode.In);
            Marshal.WriteInt32(nativeBevelImageEffectPtr, 176, this.Angle);
        }

        public GlassImageEffect()
        {
            // The defaults are Width 5 and Blur 5, half the bevel's default width of 10, and Angle
            // gets no explicit value.
            this.InitializeProperty<int>("Angle");
            this.InitializeProperty("Width", 5);
            this.InitializeProperty("Blur", 5);
        }

        /// <summary>
        /// Serialised as Size, the same attribute name the bevel effect uses for Width.
        /// </summary>
        [XmlAttribute("Size"), ImageEffectInvalidation(ImageEffectInvalidationMode.Full)]
        public int Width { get { return this.GetProperty<int>("Width"); } set { this.SetProperty("Width", value); } }
        [XmlAttribute("Blur"), ImageEffectInvalidation(ImageEffectInvalidationMode.Full)]
        public int Blur { get { return this.GetProperty<int>("Blur"); } set { this.SetProperty("Blur", value); } }
        [XmlAttribute("Angle"), ImageEffectInvalidation(ImageEffectInvalidationMode.Full)]
        public int Angle { get { return this.GetProperty<int>("Angle"); } set { this.SetProperty("Angle", value); } }
    }
}
