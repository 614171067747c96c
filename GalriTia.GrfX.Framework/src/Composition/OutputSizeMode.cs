/*
 * Original 0, Pixel 1, Percent 2. Pixel and Percent are one higher here than in LayerSizeMode, so
 * casting between the two enums mismatches them.
 */
using System.ComponentModel;
using System.Windows;
using System.Xml.Serialization;
using GalriTia.GrfX.Framework.Expressions;
using GalriTia.GrfX.Framework.Helpers;

namespace GalriTia.GrfX.Framework.Composition
{
    public enum OutputSizeMode
    {
        [Description("Profile.OutputSizeMode.Original")]
        Original = 0,

        [Description("Profile.OutputSizeMode.Pixel")]
        Pixel = 1,

        [Description("Profile.OutputSizeMode.Percent")]
        Percent = 2
    }
}
