/*
 * Defines three watermark placement modes with fixed values 0 to 2, serialized to XML under names
 * equal to the member names.
 */
using System;
using System.Xml.Serialization;

namespace GalriTia.bulkWaterMark.Core.Composition
{
    public enum WatermarkPositionMode
    {
        [XmlEnum("Corners")]
        Corners = 0,

        [XmlEnum("Tile")]
        Tile = 1,

        [XmlEnum("Random")]
        Random = 2,
    };
}
