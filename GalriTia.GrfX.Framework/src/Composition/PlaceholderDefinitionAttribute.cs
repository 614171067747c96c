/*
 * Declares a placeholder on a layer class, and can be repeated. Without layer types, Type is
 * AllLayers and LayerTypes stays null. With types, Type is DefinedLayers and LayerTypes holds
 * them. A call with no extra arguments resolves to the first constructor.
 */
using System;
using System.Drawing;

namespace GalriTia.GrfX.Framework.Composition
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class PlaceholderDefinitionAttribute : Attribute
    {
        public PlaceholderDefinitionAttribute(string id, int minWidth, int minHeight)
        {
            Id = id;
            MinimumSize = new Size(minWidth, minHeight);
            Type = PlaceholderType.AllLayers;
        }

        public PlaceholderDefinitionAttribute(string id, int minWidth, int minHeight, params Type[] layerTypes)
        {
            Id = id;
            MinimumSize = new Size(minWidth, minHeight);
            Type = PlaceholderType.DefinedLayers;
            LayerTypes = layerTypes;
        }

        public string Id { get; private set; }

        public Size MinimumSize { get; private set; }

        public Type[] LayerTypes { get; private set; }

        public PlaceholderType Type { get; private set; }
    }
}
