/*
 * Plug-ins that offer layer templates, either untyped or typed to a Layer subtype.
 */
using System.Collections.Generic;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.Framework.PlugIns.Layers;

namespace GalriTia.GrfX.Framework.PlugIns.Interfaces
{
    public interface ITemplateableLayerPlugIn : ILayerPlugIn
    {
        IList<ILayerTemplate> Templates { get; }
    }

    public interface ITemplateableLayerPlugIn<T> : ILayerPlugIn<T>, ITemplateableLayerPlugIn
        where T : Layer
    {
        /// <summary>
        /// Hides the untyped Templates. IList is invariant, so an
        /// IList&lt;LayerTemplate&lt;T&gt;&gt; cannot stand in for IList&lt;ILayerTemplate&gt;, and
        /// implementers must supply both.
        /// </summary>
        new IList<LayerTemplate<T>> Templates { get; }
    }
}
