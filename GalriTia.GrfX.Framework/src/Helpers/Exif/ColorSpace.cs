/*
 * ushort color space codes: sRGB 1, Uncalibrated 65535, the ushort maximum.
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal enum ColorSpace : ushort
    {
        sRGB = 1,
        Uncalibrated = 65535
    };
}
