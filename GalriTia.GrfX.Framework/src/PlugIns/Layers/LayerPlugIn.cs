/*
 * Abstract base that makes a Layer type with a parameterless constructor into a component plug-in,
 * adding nothing beyond PlugInBase and ILayerPlugIn.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.Framework.IO;
using GalriTia.GrfX.Framework.IO.OutputWriters;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;

namespace GalriTia.GrfX.Framework.PlugIns.Layers
{
    [BasePlugInInfo(PlugInType.Component)]
    public abstract class LayerPlugIn<T> : PlugInBase<T>, ILayerPlugIn<T> where T : Layer, new()
    {
        protected LayerPlugIn()
        {
        }

    }
}
