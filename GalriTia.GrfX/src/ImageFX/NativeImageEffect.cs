using System;
using System.Runtime.InteropServices;

namespace GalriTia.GrfX.ImageFX
{
    /// <summary>
    /// Parameter blocks of the engine's effects. OnCreateNativeImageEffect allocates one and
    /// OnUpdateNativeImageEffect writes the parameters at the offsets below; the filters in
    /// ImageEffectFilters read them. Every effect's own fields start after the 136-byte base.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 136)]
    public struct NativeImageEffect
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 140)]
    public struct NativeBlurImageEffect
    {
        [FieldOffset(0)] public NativeImageEffect imageEffect;
        [FieldOffset(136)] public int blur;
    }

    [StructLayout(LayoutKind.Explicit, Size = 140)]
    public struct NativeMirrorImageEffect
    {
        [FieldOffset(0)] public NativeImageEffect imageEffect;
        [FieldOffset(136)] public int size;
    }

    [StructLayout(LayoutKind.Explicit, Size = 140)]
    public struct NativeRandomizeImageEffect
    {
        [FieldOffset(0)] public NativeImageEffect imageEffect;
        [FieldOffset(136)] public int noise;
    }

    /// <summary>
    /// Also the layout of the glass effect, which writes the same offsets with the mode fixed to In.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 188)]
    public struct NativeBevelImageEffect
    {
        [FieldOffset(0)] public NativeImageEffect imageEffect;
        [FieldOffset(172)] public int width;
        [FieldOffset(176)] public int angle;
        [FieldOffset(180)] public int blur;
        [FieldOffset(184)] public int mode;
    }

    [StructLayout(LayoutKind.Explicit, Size = 148)]
    public struct NativeGlowImageEffect
    {
        [FieldOffset(0)] public NativeImageEffect imageEffect;
        [FieldOffset(136)] public int width;
        [FieldOffset(140)] public int mode;
        [FieldOffset(144)] public int color;
    }

    [StructLayout(LayoutKind.Explicit, Size = 156)]
    public struct NativeDropShadowImageEffect
    {
        [FieldOffset(0)] public NativeImageEffect imageEffect;
        [FieldOffset(136)] public int distance;
        [FieldOffset(140)] public int angle;
        [FieldOffset(144)] public int blur;
        [FieldOffset(148)] public int mode;
        [FieldOffset(152)] public int color;
    }

    /// <summary>
    /// The brush an effect paints with; it points at the XBrush's engine brush, which the XBrush owns.
    /// </summary>
    public unsafe struct NativeEffectBrush
    {
        public NativeXBrush* pCoreBrush;
    }

    [StructLayout(LayoutKind.Explicit, Size = 160)]
    public struct NativeStrokeImageEffect
    {
        [FieldOffset(0)] public NativeImageEffect imageEffect;
        [FieldOffset(136)] public int strokeWidth;
        [FieldOffset(140)] public int strokeMode;
        [FieldOffset(144)] public int blur;
        [FieldOffset(152)] public NativeEffectBrush brush;
    }

    [StructLayout(LayoutKind.Explicit, Size = 144)]
    public struct NativeOverlayImageEffect
    {
        [FieldOffset(0)] public NativeImageEffect imageEffect;
        [FieldOffset(136)] public NativeEffectBrush brush;
    }
}
