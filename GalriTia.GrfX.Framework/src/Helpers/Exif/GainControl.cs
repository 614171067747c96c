/*
 * ushort gain control codes from 0 (None) to 4 (HighGainDown).
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal enum GainControl : ushort
    {
        None = 0,
        LowGainUp = 1,
        HighGainUp = 2,
        LowGainDown = 3,
        HighGainDown = 4
    };
}
