/*
 * Byte extension codes 0x10, 0x11 and 0x13; there is no member for 0x12.
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal enum JFIFExtension : byte
    {
        ThumbnailJPEG = 0x10,
        ThumbnailPaletteRGB = 0x11,
        Thumbnail24BitRGB = 0x13
    };
}
