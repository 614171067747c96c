/*
 * The byte values are ASCII letters: North 'N' (78), South 'S' (83).
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal enum GPSLatitudeRef : byte
    {
        North = (byte) 'N',
        South = (byte) 'S'
    };
}
