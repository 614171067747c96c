/*
 * ushort contrast codes: Normal 0, Soft 1, Hard 2.
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal enum Contrast : ushort
    {
        Normal = 0,
        Soft = 1,
        Hard = 2
    };
}
