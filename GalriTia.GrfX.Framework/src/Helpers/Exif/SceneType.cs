/*
 * Byte-backed, with one member, DirectlyPhotographedImage, equal to 1.
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal enum SceneType : byte
    {
        DirectlyPhotographedImage = 0x01
    };
}
