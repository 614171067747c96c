/*
 * ushort layouts starting at 1, so default value 0 is unnamed.
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal enum PlanarConfiguration : ushort
    {
        ChunkyFormat = 1,
        PlanarFormat = 2
    };
}
