/*
 * The byte values are ASCII letters: 'K' 75, 'M' 77, 'N' 78 for knots.
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal enum GPSDistanceRef : byte
    {
        Kilometers = (byte) 'K',
        Miles = (byte) 'M',
        Knots = (byte) 'N'
    };
}
