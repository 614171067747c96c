using System;
using System.Windows.Media;

using GalriTia.Common.Base;
using GalriTia.Common.PlugIn;

namespace GalriTia.GrfX.Framework.PlugIns.Interfaces
{
    /// <summary>
    /// This interface has been defined for all image effect plug-ins that are using GrfX.
    /// To create your own image effect you need to use <code>BaseImageEffectPlugIn</code> class and
    /// <code>PlugInInfo</code> attribute.
    /// </summary>
    [PlugInCategoryInterface(HideCategory = true)]
    public interface IImageEffectPlugIn : IPlugIn
    {
        /// <summary>
        /// Name of the ImageFX. An <c>string</c> object.
        /// </summary>
        String Name { get; }

        /// <summary>
        /// Icon of the ImageFX. An <c>ImageSource</c> object.
        /// </summary>
        ImageSource Icon { get; }
    }
}
