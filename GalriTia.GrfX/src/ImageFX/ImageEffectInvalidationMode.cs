/*
 * Lists three invalidation levels with implicit values: None is 0, Full is 1, RenderOnly is 2.
 */
using System.Xml.Serialization;

using GalriTia.GrfX.Helpers;
using GalriTia.GrfX.Interfaces;

namespace GalriTia.GrfX.ImageFX
{
    public enum ImageEffectInvalidationMode
    {
        None,
        Full,
        RenderOnly,
    }
}
