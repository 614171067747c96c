/*
 * Generic base for image-effect plug-ins. The type argument names the effect class, which must
 * derive from ImageEffectBase and have a parameterless constructor.
 */
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;
using GalriTia.GrfX.ImageFX;
using System.Windows.Controls;
using System.Windows.Media;

namespace GalriTia.GrfX.Framework.PlugIns
{
    [BasePlugInInfo(PlugInType.ImageEffect)]
    public abstract class BaseImageEffectPlugIn<T> : PlugInBase<T>, IImageEffectPlugIn where T : ImageEffectBase, new()
    {
        /// <summary>
        /// Icon defaults to null; subclasses may override it to supply an image.
        /// </summary>
        public virtual ImageSource Icon
        {
            get
            {
                return null;
            }
        }
    }
}
