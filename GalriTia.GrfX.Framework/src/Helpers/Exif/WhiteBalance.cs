/*
 * ushort white balance codes: Auto 0, Manual 1.
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal enum WhiteBalance : ushort
    {
        Auto = 0,
        Manual = 1
    };
}
