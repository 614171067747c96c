/*
 * Picks one of two glow modes; each member fixes its XML name and carries a Description string.
 */
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using System.ComponentModel;

namespace GalriTia.GrfX.ImageFX
{
    public enum GlowMode
    {
        [XmlEnum("Out")]
        [Description("ImageFX.Glow.Mode.Out")]
        Out = 0,

        [XmlEnum("In")]
        [Description("ImageFX.Glow.Mode.In")]
        In = 1
    }
}
