/*
 * Maps one integer Size setting onto a native mirror filter: OnCreateNativeImageEffect allocates
 * the native block, and OnUpdateNativeImageEffect writes the current Size into it as a 32-bit
 * integer. The value is kept in the base class's named property store under "Size".
 */
using GalriTia.Common.Base;
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace GalriTia.GrfX.ImageFX
{
    /// <summary>
    /// Order 8 sits between the glass effect's 6 and the blur effect's 9.
    /// </summary>
    [ImageEffectOrder(8)]
    public class MirrorImageEffect : ImageEffectBase
    {
        protected override IntPtr OnCreateNativeImageEffect()
        {
            return ImageEffectFilters.Allocate<NativeMirrorImageEffect>();
        }

        protected override void OnUpdateNativeImageEffect(IntPtr nativeMirrorImageEffectPtr)
        {
            // Size goes to offset 136, the same slot the blur effect uses for its value.
            Marshal.WriteInt32(nativeMirrorImageEffectPtr, 136, this.Size);
        }

        public MirrorImageEffect()
        {
            // Default size of 50.
            this.InitializeProperty("Size", 50);
        }

        /// <summary>
        /// The key "Size" here must match the one given to InitializeProperty.
        /// </summary>
        [XmlAttribute("Size"), ImageEffectInvalidation(ImageEffectInvalidationMode.Full)]
        public int Size { get { return this.GetProperty<int>("Size"); } set { this.SetProperty("Size", value); } }
    }
}
