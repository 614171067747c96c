/*
 * Picks one of two stroke modes; the XmlEnum names match the member names, so XML holds Out or In.
 */
using System.Xml.Serialization;
using System.ComponentModel;
using GalriTia.GrfX.Interfaces;

namespace GalriTia.GrfX.ImageFX
{
    public enum StrokeMode
    {
        [XmlEnum("Out")]
        [Description("ImageFX.Stroke.Mode.Out")]
        Out = 0,

        [XmlEnum("In")]
        [Description("ImageFX.Stroke.Mode.In")]
        In = 1
    }
}
