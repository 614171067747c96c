/*
 * Lists the brush kinds, with fixed numeric values 0 to 2, an XML name for serialization and a
 * Description key for each.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace GalriTia.GrfX.Framework.Composition
{
    public enum BrushType
    {
        [XmlEnum("Solid")]
        [Description("XBrush.BrushType.Solid")]
        Solid = 0,

        [XmlEnum("Linear")]
        [Description("XBrush.BrushType.Linear")]
        Linear = 1,

        [XmlEnum("Radial")]
        [Description("XBrush.BrushType.Radial")]
        Radial = 2
    }
}
