/*
 * ushort sharpness codes with the same numbers as Contrast: 0, 1, 2.
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal enum Sharpness : ushort
    {
        Normal = 0,
        Soft = 1,
        Hard = 2
    };
}
