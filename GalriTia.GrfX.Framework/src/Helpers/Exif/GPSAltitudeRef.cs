/*
 * Byte-backed altitude reference: 0 above sea level, 1 below.
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal enum GPSAltitudeRef : byte
    {
        AboveSeaLevel = 0,
        BelowSeaLevel = 1
    };
}
