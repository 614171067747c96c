/*
 * Bevel image effect that keeps its settings as named properties and mirrors them into an
 * unmanaged native struct. OnCreateNativeImageEffect allocates that struct and fills it with a
 * default NativeBevelImageEffect. OnUpdateNativeImageEffect then writes Width, Angle, Blur and
 * Mode into that pointer at fixed byte offsets. Each property is serialised as an XML attribute
 * and marked for full invalidation.
 */
using GalriTia.Common.Base;
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace GalriTia.GrfX.ImageFX
{
    [ImageEffectOrder(1)]
    public class BevelImageEffect : ImageEffectBase
    {
        protected override IntPtr OnCreateNativeImageEffect()
        {
            // The block is sized to the native struct. It is not freed here on success; the
            // returned pointer carries it.
            var nativeBevelImageEffectPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(NativeBevelImageEffect)));
            try
            {
                Marshal.StructureToPtr(new NativeBevelImageEffect(), nativeBevelImageEffectPtr, false);
            }
            catch
            {
                Marshal.FreeHGlobal(nativeBevelImageEffectPtr);
                throw;
            }
            return nativeBevelImageEffectPtr;
        }

        /// <summary>
        /// Each setting is written as a 32-bit int, and the last write ends at byte 188 (184 + 4).
        /// The block must therefore be at least that large; Mode goes in as its enum integer value.
        /// </summary>
        protected override void OnUpdateNativeImageEffect(IntPtr nativeBevelImageEffectPtr)
        {
            Marshal.WriteInt32(nativeBevelImageEffectPtr, 172, this.Width);
            Marshal.WriteInt32(nativeBevelImageEffectPtr, 176, this.Angle);
            Marshal.WriteInt32(nativeBevelImageEffectPtr, 180, this.Blur);
            Marshal.WriteInt32(nativeBevelImageEffectPtr, 184, (int)this.Mode);
        }

        public BevelImageEffect()
        {
            // The defaults are Width 10, Mode In and Blur 5, while Angle gets no explicit value.
            this.InitializeProperty("Width", 10);
            this.InitializeProperty<int>("Angle");
            this.InitializeProperty("Mode", BevelMode.In);
            this.InitializeProperty("Blur", 5);
        }

        /// <summary>
        /// Width is stored in XML under the attribute name Size.
        /// </summary>
        [XmlAttribute("Size"), ImageEffectInvalidation(ImageEffectInvalidationMode.Full)]
        public int Width { get { return this.GetProperty<int>("Width"); } set { this.SetProperty("Width", value); } }
        [XmlAttribute("Angle"), ImageEffectInvalidation(ImageEffectInvalidationMode.Full)]
        public int Angle { get { return this.GetProperty<int>("Angle"); } set { this.SetProperty("Angle", value); } }
        [XmlAttribute("Blur"), ImageEffectInvalidation(ImageEffectInvalidationMode.Full)]
        public int Blur { get { return this.GetProperty<int>("Blur"); } set { this.SetProperty("Blur", value); } }
        [XmlAttribute("Mode"), ImageEffectInvalidation(ImageEffectInvalidationMode.Full)]
        public BevelMode Mode { get { return this.GetProperty<BevelMode>("Mode"); } set { this.SetProperty("Mode", value); } }
    }
}
