/*
 * ushort positions: Centered 1, CoSited 2; default value 0 is unnamed.
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal enum YCbCrPositioning : ushort
    {
        Centered = 1,
        CoSited = 2
    };
}
