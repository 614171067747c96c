/*
 * Renderable property object that also exposes a read-only LayerGroup.
 */
using GalriTia.Common.Base;

namespace GalriTia.GrfX.Framework.Composition.Interfaces
{
    public interface ILayer : IRenderable, IPropertyObject
    {
        LayerGroup LayerGroup { get; }
    }
}
