using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace GalriTia.GrfX {
    /// <summary>
    /// The engine's brush: a clone of the GDI brush of an XBrush and the size it was built for.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct NativeXBrush {
        public IntPtr brushHandle;
        public float width;
        public float height;
    }

    public static unsafe class NativeBrushInterop {
        public static NativeXBrush* CreateBrush(Brush brush, SizeF size) {
            NativeXBrush* nativeXBrush = (NativeXBrush*)Marshal.AllocHGlobal(sizeof(NativeXBrush));
            nativeXBrush->brushHandle = GCHandle.ToIntPtr(GCHandle.Alloc(brush.Clone()));
            nativeXBrush->width = size.Width;
            nativeXBrush->height = size.Height;
            return nativeXBrush;
        }

        public static Brush GetBrush(NativeXBrush* nativeXBrush) {
            return (Brush)GCHandle.FromIntPtr(nativeXBrush->brushHandle).Target;
        }

        public static void ReleaseBrush(NativeXBrush* nativeXBrush) {
            if (nativeXBrush->brushHandle != IntPtr.Zero) {
                GCHandle handle = GCHandle.FromIntPtr(nativeXBrush->brushHandle);
                ((Brush)handle.Target).Dispose();
                handle.Free();
                nativeXBrush->brushHandle = IntPtr.Zero;
            }
        }

        public static void DeleteBrush(NativeXBrush* nativeXBrush) {
            Marshal.FreeHGlobal((IntPtr)nativeXBrush);
        }
    }
}

namespace GalriTia.GrfX.Framework.Composition {
    public partial class XBrush {
        private unsafe NativeXBrush* CreateNativeBrush() {
            // Brush falls back to a solid brush when gradients are not licensed.
            return NativeBrushInterop.CreateBrush(Brush, _size);
        }

        /// <summary>
        /// Drops the engine brush; the next read of NativeBrush builds it from the current settings.
        /// </summary>
        internal unsafe void InvalidateBrush() {
            if (_nativeXBrush != null) {
                NativeBrushInterop.ReleaseBrush(_nativeXBrush);
                NativeBrushInterop.DeleteBrush(_nativeXBrush);
                _nativeXBrush = null;
            }
        }
    }
}
