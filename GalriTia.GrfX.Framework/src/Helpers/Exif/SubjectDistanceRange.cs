/*
 * ushort distance ranges from 0 (Unknown) to 3 (DistantView).
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal enum SubjectDistanceRange : ushort
    {
        Unknown = 0,
        Macro = 1,
        CloseView = 2,
        DistantView = 3
    };
}
