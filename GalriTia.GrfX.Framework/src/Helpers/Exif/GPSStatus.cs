/*
 * The byte values are ASCII letters: 'A' is 65 and 'V' is 86.
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal enum GPSStatus : byte
    {
        MeasurementInProgress = (byte) 'A',
        MeasurementInteroperability = (byte) 'V'
    };
}
