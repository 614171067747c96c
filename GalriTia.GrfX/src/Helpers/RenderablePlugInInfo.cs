/*
 * Opaque 88-byte sequential struct with no declared fields, copied whole through pointers.
 */
using System.Runtime.InteropServices;

namespace GalriTia.GrfX.Helpers
{
    [StructLayout(LayoutKind.Sequential, Size = 88)]
    internal struct RenderablePlugInInfo
    {
        /// <summary>
        /// Struct assignment copies all 88 bytes, so both pointers must be valid.
        /// </summary>
        public static unsafe void CopyFrom(RenderablePlugInInfo* target, RenderablePlugInInfo* source)
        {
            *target = *source;
        }
    }
}
