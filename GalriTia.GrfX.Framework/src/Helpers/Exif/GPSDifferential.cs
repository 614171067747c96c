/*
 * ushort codes: 0 without differential correction, 1 with it applied.
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal enum GPSDifferential : ushort
    {
        MeasurementWithoutDifferentialCorrection = 0,
        DifferentialCorrectionApplied = 1
    };
}
