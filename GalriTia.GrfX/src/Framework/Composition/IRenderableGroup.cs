/*
 * Exposes the rectangle and selection state of a group of renderables.
 */
using System.Drawing;

namespace GalriTia.GrfX.Framework.Composition
{
    public interface IRenderableGroup
    {
        RectangleF Rectangle { get; }

        bool IsSelected { get; }
    }
}
