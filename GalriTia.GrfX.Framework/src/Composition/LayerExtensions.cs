/*
 * Detaches a layer: a placed layer empties its placeholder slot, and any other leaves its group's
 * list.
 */
namespace GalriTia.GrfX.Framework.Composition
{
    public static class LayerExtensions
    {
        public static void Remove(this Layer layer)
        {
            if (layer.IsInPlaceholder)
                layer.ParentPlaceholder.ContentLayer = null;
            else
                layer.LayerGroup.Layers.Remove(layer);
        }
    }
}
