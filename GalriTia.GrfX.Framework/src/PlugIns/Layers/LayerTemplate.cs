/*
 * Named, iconed XML snapshot of a layer from which new Layer instances are deserialized, one per
 * CreateLayer call. TemplateableLayerPlugIn fills each template through Initialize. The attribute
 * names the embedded resource holding a plug-in's templates.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Xml;
using System.Xml.Serialization;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.Framework.IO;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;

namespace GalriTia.GrfX.Framework.PlugIns.Layers
{
    public sealed class LayerTemplate<T> : ILayerTemplate where T : Layer
    {
        public string Name { get; private set; }
        
        public ImageSource Icon { get; private set; }

        public XmlDocument XmlTemplate { get; private set; }

        /// <summary>
        /// Internal, so only this assembly sets the values; until it is called, all three
        /// properties are null.
        /// </summary>
        internal void Initialize(string name, ImageSource icon, XmlDocument xmlTemplate)
        {
            Name = name;
            XmlTemplate = xmlTemplate;
            Icon = icon;
        }

        Layer ILayerTemplate.CreateLayer()
        {
            return CreateLayer();
        }

        public T CreateLayer()
        {
            // The serializer targets the base Layer type, so T, XBrush and XGradientStop are given
            // as extra known types that the XML may name through xsi:type.
            var extraTypes = new List<System.Type>() { typeof(T), typeof(XBrush), typeof(XGradientStop) };

            var xmlSerializer = new XmlSerializer(typeof(Layer), extraTypes.ToArray());
            var nodeReader = new XmlNodeReader(XmlTemplate);
            // The cast throws if the XML describes a Layer type other than T.
            return (T)(xmlSerializer.Deserialize(nodeReader));
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = false)]
    public class LayerTemplateAttribute : System.Attribute
    {
        public string EmbeddedXmlTemplateFilename { get; set; }
    }
}
