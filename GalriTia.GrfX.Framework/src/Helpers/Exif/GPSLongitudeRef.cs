/*
 * The byte values are ASCII letters: West 'W' (87) is declared before East 'E' (69).
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal enum GPSLongitudeRef : byte
    {
        West = (byte) 'W',
        East = (byte) 'E'
    };
}
