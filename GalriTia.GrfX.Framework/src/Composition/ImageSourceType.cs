/*
 * Three image source kinds with fixed values 0 to 2. XmlEnum fixes the XML text, so renaming a
 * member still leaves existing XML readable.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using GalriTia.GrfX.Framework.Helpers;

namespace GalriTia.GrfX.Framework.Composition
{
    public enum ImageSourceType
    {
        [Description("ImageLayer.ImageSourceType.Embedded")]
        [XmlEnum(Name = "Embedded")]
        Embedded = 0,

        [Description("ImageLayer.ImageSourceType.Link")]
        [XmlEnum(Name = "Link")]
        Link = 1,

        [Description("ImageLayer.ImageSourceType.Expression")]
        [XmlEnum(Name = "Expression")]
        Expression = 2
    }
}
