/*
 * Digit characters, not numbers: '2' is byte 50 and '3' is byte 51.
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal enum GPSMeasureMode : byte
    {
        TwoDimensional = (byte) '2',
        ThreeDimensional = (byte) '3'
    };
}
