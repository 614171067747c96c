/*
 * ushort scene types numbered 0 to 3, Standard first.
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal enum SceneCaptureType : ushort
    {
        Standard = 0,
        Landscape = 1,
        Portrait = 2,
        NightScene = 3
    };
}
