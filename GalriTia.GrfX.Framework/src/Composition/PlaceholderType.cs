/*
 * Two placeholder kinds, numbered by declaration order: AllLayers 0, DefinedLayers 1.
 */
using System.Xml.Serialization;

namespace GalriTia.GrfX.Framework.Composition
{
    public enum PlaceholderType
    {
        AllLayers,

        DefinedLayers
    }
}
