/*
 * Maps one integer Blur setting onto a native blur filter: OnCreateNativeImageEffect allocates the
 * native block, and OnUpdateNativeImageEffect copies the current Blur value into it as a 32-bit
 * integer. The value is kept in the base class's named property store under "Blur".
 */
using GalriTia.Common.Base;
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace GalriTia.GrfX.ImageFX
{
    /// <summary>
    /// Order 9 is higher than the mirror effect's 8 and the glass effect's 6.
    /// </summary>
    [ImageEffectOrder(9)]
    public class BlurImageEffect : ImageEffectBase
    {
        protected override IntPtr OnCreateNativeImageEffect()
        {
            return ImageEffectFilters.Allocate<NativeBlurImageEffect>();
        }

        protected override void OnUpdateNativeImageEffect(IntPtr nativeBlurImageEffectPtr)
        {
            // Offset 136 is the only field written.
            Marshal.WriteInt32(nativeBlurImageEffectPtr, 136, this.Blur);
        }

        public BlurImageEffect()
        {
            // Default blur of 10, twice the bevel and glass defaults of 5.
            this.InitializeProperty("Blur", 10);
        }

        /// <summary>
        /// The key "Blur" here must match the one given to InitializeProperty.
        /// </summary>
        [XmlAttribute("Blur"), ImageEffectInvalidation(ImageEffectInvalidationMode.Full)]
        public int Blur { get { return this.GetProperty<int>("Blur"); } set { this.SetProperty("Blur", value); } }
    }
}
