/*
 * Wraps a native noise effect: it allocates the native structure and copies the Noise setting into
 * it. Noise defaults to 10, and changing it requests full invalidation of the effect.
 */
using System;
using System.Xml.Serialization;

using GalriTia.GrfX.ImageFX;
using GalriTia.Common.Base;
using System.Runtime.InteropServices;

namespace GalriTia.GrfX.ImageFX
{
    [ImageEffectOrder(7)]
    public class RandomizeImageEffect : ImageEffectBase
    {
        protected override IntPtr OnCreateNativeImageEffect()
        {
            return ImageEffectFilters.Allocate<NativeRandomizeImageEffect>();
        }

        /// <summary>
        /// Writes Noise as a 32-bit integer at byte offset 136 of the structure returned by
        /// OnCreateNativeImageEffect.
        /// </summary>
        protected override void OnUpdateNativeImageEffect(IntPtr nativeRandomizeImageEffectPtr)
        {
                Marshal.WriteInt32(nativeRandomizeImageEffectPtr
            , 136
                                , Noise);
        }

        public RandomizeImageEffect()
        {
            bool fullyConstructed = false;
            try
            {
                // If registering the property throws, the finally block disposes the partly built
                // effect.
                InitializeProperty("Noise", 10);

                fullyConstructed = true;
            }
            finally
            {
                if (!fullyConstructed)
                    Dispose();
            }
        }

        [ImageEffectInvalidation(ImageEffectInvalidationMode.Full)]
        [XmlAttribute("Noise")]
        public Int32 Noise
        {
            get { return GetProperty<Int32>("Noise"); }
            set { SetProperty("Noise", value); }
        }

        
    }
}
