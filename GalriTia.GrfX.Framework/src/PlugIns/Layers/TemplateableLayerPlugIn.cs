/*
 * Base for layer plug-ins whose templates come from an XML resource embedded in the plug-in's
 * assembly, all read in the constructor. The class must carry a LayerTemplateAttribute naming that
 * resource. The first child of each LayerTemplate element is copied into its own document and
 * stored as a LayerTemplate with the element's Name and Icon. Any missing attribute, resource,
 * Name or Icon throws, so the plug-in cannot be built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;

namespace GalriTia.GrfX.Framework.PlugIns.Layers
{
    public abstract class TemplateableLayerPlugIn<TLayer> : LayerPlugIn<TLayer>, ITemplateableLayerPlugIn<TLayer> where TLayer : Layer, new()
    {
        private readonly List<ILayerTemplate> _templates;

        protected TemplateableLayerPlugIn()
        {
            _templates = new List<ILayerTemplate>();

            // Passing false means the attribute must sit on the concrete class itself;
            // SingleOrDefault gives null when it is absent.
            var attribute = (LayerTemplateAttribute)this.GetType().GetCustomAttributes(typeof(LayerTemplateAttribute), false).SingleOrDefault();
            if (attribute == null)
            {
                throw new InvalidOperationException("A LayerTemplateAttribute is required.");
            }

            XmlDocument templatesDocument = null;
            var thisAssembly = this.GetType().Assembly;

            foreach (var manifestResourceName in thisAssembly.GetManifestResourceNames())
            {
                // Matched by case-insensitive suffix, so any prefix before the file name in the
                // resource name is ignored; the first match wins.
                if (manifestResourceName.ToLowerInvariant().EndsWith(attribute.EmbeddedXmlTemplateFilename.ToLowerInvariant()))
                {
                    templatesDocument = new XmlDocument();
                    templatesDocument.Load(thisAssembly.GetManifestResourceStream(manifestResourceName));
                    break;
                }
            }

            if (templatesDocument == null)
            {
                throw new InvalidOperationException(string.Format("EmbeddedXmlTemplateFilename \"{0}\" for PlugIn \"{1}\" not found.", attribute.EmbeddedXmlTemplateFilename, DisplayName));
            }

            // Finds LayerTemplate elements at any depth in the document.
            var nodeList = templatesDocument.GetElementsByTagName("LayerTemplate");

            foreach (XmlElement xmlElement in nodeList.Cast<XmlElement>())
            {
                var template = new LayerTemplate<TLayer>();
                var xmlTemplate = new XmlDocument();
                // Only the first child node of each LayerTemplate is kept, deep-imported into a
                // new document so that it can be deserialized on its own.
                xmlTemplate.AppendChild(xmlTemplate.ImportNode(xmlElement.FirstChild, true));
                // Declares the XML Schema instance and schema namespaces on the new root element.
                xmlTemplate.DocumentElement.SetAttribute("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
                xmlTemplate.DocumentElement.SetAttribute("xmlns:xsd", "http://www.w3.org/2001/XMLSchema");

                // A template lacking Name or Icon aborts construction of the whole plug-in, not
                // just that template.
                if (!xmlElement.HasAttribute("Name"))
                {
                    throw new InvalidOperationException(string.Format("Name not defined for layer template of PlugIn \"{0}\".", DisplayName));
                }

                if (!xmlElement.HasAttribute("Icon"))
                {
                    throw new InvalidOperationException(string.Format("Icon not defined for layer template of PlugIn \"{0}\".", DisplayName));
                }

                // The Icon attribute is treated as a pack URI and converted by the base class
                // helper.
                template.Initialize(xmlElement.GetAttribute("Name"), ConvertPackUriToImageSource(xmlElement.GetAttribute("Icon")), xmlTemplate);

                _templates.Add(template);
            }
        }

        /// <summary>
        /// Builds a new list on each read, casting back to the concrete template type; changing it
        /// leaves _templates untouched.
        /// </summary>
        public IList<LayerTemplate<TLayer>> Templates => _templates.Cast<LayerTemplate<TLayer>>().ToList();

        /// <summary>
        /// Through the interface, callers get the backing list itself, so they can change the
        /// stored templates.
        /// </summary>
        IList<ILayerTemplate> ITemplateableLayerPlugIn.Templates => _templates;
    }
}
