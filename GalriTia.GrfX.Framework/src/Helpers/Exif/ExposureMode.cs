/*
 * ushort exposure modes: Auto 0, Manual 1, AutoBracket 2.
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal enum ExposureMode : ushort
    {
        Auto = 0, Manual = 1, AutoBracket = 2
    };
}
