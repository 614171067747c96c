/*
 * Byte-backed file source with a single member, DSC, equal to 3.
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal enum FileSource : byte
    {
        DSC = 0x03
    };
}
