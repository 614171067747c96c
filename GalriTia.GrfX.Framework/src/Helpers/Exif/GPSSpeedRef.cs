/*
 * ASCII letter bytes 'K', 'M' and 'N', the same bytes GPSDistanceRef uses.
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal enum GPSSpeedRef : byte
    {
        KilometersPerHour = (byte) 'K',
        MilesPerHour = (byte) 'M',
        Knots = (byte) 'N'
    };
}
