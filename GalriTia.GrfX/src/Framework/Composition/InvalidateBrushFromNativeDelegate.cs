/*
 * Callback signature that takes an angle and a scale as floats.
 */
namespace GalriTia.GrfX.Framework.Composition
{
    public delegate void InvalidateBrushFromNativeDelegate(float angle, float scale);
}
