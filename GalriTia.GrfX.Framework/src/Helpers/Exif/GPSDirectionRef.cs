/*
 * The byte values are ASCII letters: 'T' is 84, 'M' is 77.
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal enum GPSDirectionRef : byte
    {
        TrueDirection = (byte) 'T',
        MagneticDirection = (byte) 'M'
    };
}
