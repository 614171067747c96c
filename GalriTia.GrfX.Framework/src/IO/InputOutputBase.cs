/*
 * Base for readers and writers that copies file extensions and capability flags from the class's
 * IOFileExtensionsAttribute when constructed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace GalriTia.GrfX.Framework.IO
{
    public abstract class InputOutputBase : IInputOutput
    {
        protected InputOutputBase()
        {
            // Inherited is true, so a subclass without its own attribute takes its base class's
            // attribute. AllowMultiple is false, so at most one attribute is found.
            var attribute = GetType().GetCustomAttributes(typeof(IOFileExtensionsAttribute), true).OfType<IOFileExtensionsAttribute>().SingleOrDefault();
            if (attribute != null)
            {
                FileExtensions = attribute.FileExtensions;
                SupportsMetadata = attribute.SupportsMetadata;
                SupportsTransparency = attribute.SupportsTransparency;
            }

            // With no attribute, FileExtensions becomes an empty list rather than null and both
            // flags stay false.
            if (FileExtensions == null)
                FileExtensions = new List<string>().AsReadOnly();
        }

        [XmlIgnore]
        public IEnumerable<string> FileExtensions { get; private set; }

        [XmlIgnore]
        public bool SupportsMetadata { get; private set; }

        [XmlIgnore]
        public bool SupportsTransparency { get; private set; }
    }
}
