/*
 * ushort saturation codes: Normal 0, Low 1, High 2.
 */
namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal enum Saturation : ushort
    {
        Normal = 0,
        Low = 1,
        High = 2
    };
}
