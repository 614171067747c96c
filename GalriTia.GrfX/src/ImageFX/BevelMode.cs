/*
 * Picks one of two bevel modes, stored as 0 and 1.
 */
using System.ComponentModel;
using GalriTia.GrfX.Interfaces;

using System.Xml.Serialization;

namespace GalriTia.GrfX.ImageFX
{
    public enum BevelMode
    {
        /// <summary>
        /// XmlEnum fixes the serialized text, so XML does not depend on how the member is named.
        /// </summary>
        [XmlEnum("Out")]
        [Description("ImageFX.Bevel.Mode.Out")]
        Out = 0,

        [XmlEnum("In")]
        [Description("ImageFX.Bevel.Mode.In")]
        In = 1
    }
}
