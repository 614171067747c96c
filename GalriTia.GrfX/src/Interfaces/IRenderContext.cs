/*
 * Exposes a single read-only RenderSize, a floating-point width and height.
 */
using System.Drawing;

namespace GalriTia.GrfX.Interfaces
{
    public interface IRenderContext
    {
        SizeF RenderSize { get; }
    }
}
