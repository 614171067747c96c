/*
 * Pixel (0) or Percent (1). These members have no XmlEnum, so XmlSerializer would write the member
 * names, and renaming a member changes the stored text.
 */
namespace GalriTia.GrfX.Framework.Composition
{
    using System.ComponentModel;
    using System.Xml.Serialization;

    using GalriTia.GrfX.Framework.Expressions;
    using GalriTia.GrfX.Framework.Helpers;

    /// <summary>
    /// Specifies the size mode.
    /// </summary>
    public enum LayerSizeMode
    {
        [Description("SizeMode.Pixel")]
        Pixel = 0,

        [Description("SizeMode.Percent")]
        Percent = 1
    }
}
