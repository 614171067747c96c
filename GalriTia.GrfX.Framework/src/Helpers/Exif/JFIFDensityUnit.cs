/*
 * Byte density units: 0 none, 1 per inch, 2 per centimeter.
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal enum JFIFDensityUnit : byte
    {
        None = 0,
        DotsPerInch = 1,
        DotsPerCm = 2
    };
}
