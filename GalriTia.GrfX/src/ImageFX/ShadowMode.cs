/*
 * Picks one of two drop shadow modes, Out as 0 and In as 1, each with a fixed XML name.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using GalriTia.GrfX.Interfaces;

namespace GalriTia.GrfX.ImageFX
{
    public enum ShadowMode
    {
        [XmlEnum("Out")]
        [Description("ImageFX.DropShadow.Mode.Out")]
        Out = 0,

        [XmlEnum("In")]
        [Description("ImageFX.DropShadow.Mode.In")]
        In = 1
    }
}
