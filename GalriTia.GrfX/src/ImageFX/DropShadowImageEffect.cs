using GalriTia.Common.Base;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace GalriTia.GrfX.ImageFX
{
    [ImageEffectOrder(5)]
    public class DropShadowImageEffect : ImageEffectBase
    {
        protected override IntPtr OnCreateNativeImageEffect()
        {
            return ImageEffectFilters.Allocate<NativeDropShadowImageEffect>();
        }

        protected override void OnUpdateNativeImageEffect(IntPtr nativeDropShadowImageEffectPtr)
        {
            Marshal.WriteInt32(nativeDropShadowImageEffectPtr, 136, this.Distance);
            Marshal.WriteInt32(nativeDropShadowImageEffectPtr, 140, this.Angle);
            Marshal.WriteInt32(nativeDropShadowImageEffectPtr, 144, this.Blur);
            Marshal.WriteInt32(nativeDropShadowImageEffectPtr, 148, (int)this.Mode);
            Marshal.WriteInt32(nativeDropShadowImageEffectPtr, 152, this.Color.ToArgb());
        }

        public DropShadowImageEffect()
        {
            // The shadow falls 5 pixels down and to the right, in half-transparent black.
            this.InitializeProperty("Distance", 5);
            this.InitializeProperty("Angle", 45);
            this.InitializeProperty("Blur", 5);
            this.InitializeProperty("Mode", ShadowMode.Out);
            this.InitializeProperty("Color", Color.FromArgb(128, 0, 0, 0));
        }

        [XmlAttribute("Distance"), ImageEffectInvalidation(ImageEffectInvalidationMode.Full)]
        public int Distance { get { return this.GetProperty<int>("Distance"); } set { this.SetProperty("Distance", value); } }

        [XmlAttribute("Angle"), ImageEffectInvalidation(ImageEffectInvalidationMode.Full)]
        public int Angle { get { return this.GetProperty<int>("Angle"); } set { this.SetProperty("Angle", value); } }

        [XmlAttribute("Blur"), ImageEffectInvalidation(ImageEffectInvalidationMode.Full)]
        public int Blur { get { return this.GetProperty<int>("Blur"); } set { this.SetProperty("Blur", value); } }

        [XmlAttribute("Mode"), ImageEffectInvalidation(ImageEffectInvalidationMode.Full)]
        public ShadowMode Mode { get { return this.GetProperty<ShadowMode>("Mode"); } set { this.SetProperty("Mode", value); } }

        [XmlIgnore, ImageEffectInvalidation(ImageEffectInvalidationMode.Full)]
        public Color Color { get { return this.GetProperty<Color>("Color"); } set { this.SetProperty("Color", value); } }

        [XmlAttribute("Color")]
        public string ColorAsString { get { return SerializeColor(this.Color); } set { this.Color = DeserializeColor(value); } }
    }
}
