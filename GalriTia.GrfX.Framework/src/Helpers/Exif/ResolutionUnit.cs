/*
 * ushort units: Inches 2, Centimeters 3; default value 0 is unnamed.
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal enum ResolutionUnit : ushort
    {
        Inches = 2,
        Centimeters = 3
    };
}
