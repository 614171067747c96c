/*
 * ushort rendering codes: 0 for normal processing, 1 for custom processing.
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal enum CustomRendered : ushort
    {
        NormalProcess = 0,
        CustomProcess = 1
    };
}
