using GalriTia.Common.Base;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace GalriTia.GrfX.ImageFX
{
    [ImageEffectOrder(4)]
    public class GlowImageEffect : ImageEffectBase
    {
        protected override IntPtr OnCreateNativeImageEffect()
        {
            return ImageEffectFilters.Allocate<NativeGlowImageEffect>();
        }

        protected override void OnUpdateNativeImageEffect(IntPtr nativeGlowImageEffectPtr)
        {
            Marshal.WriteInt32(nativeGlowImageEffectPtr, 136, this.Width);
            Marshal.WriteInt32(nativeGlowImageEffectPtr, 140, (int)this.Mode);
            Marshal.WriteInt32(nativeGlowImageEffectPtr, 144, this.Color.ToArgb());
        }

        public GlowImageEffect()
        {
            this.InitializeProperty("Width", 10);
            this.InitializeProperty("Mode", GlowMode.Out);
            this.InitializeProperty("Color", Color.Yellow);
        }

        [XmlAttribute("Size"), ImageEffectInvalidation(ImageEffectInvalidationMode.Full)]
        public int Width { get { return this.GetProperty<int>("Width"); } set { this.SetProperty("Width", value); } }

        [XmlAttribute("Mode"), ImageEffectInvalidation(ImageEffectInvalidationMode.Full)]
        public GlowMode Mode { get { return this.GetProperty<GlowMode>("Mode"); } set { this.SetProperty("Mode", value); } }

        [XmlIgnore, ImageEffectInvalidation(ImageEffectInvalidationMode.Full)]
        public Color Color { get { return this.GetProperty<Color>("Color"); } set { this.SetProperty("Color", value); } }

        [XmlAttribute("Color")]
        public string ColorAsString { get { return SerializeColor(this.Color); } set { this.Color = DeserializeColor(value); } }
    }
}
