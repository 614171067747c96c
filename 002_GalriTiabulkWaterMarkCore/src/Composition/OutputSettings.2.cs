using System.Xml.Serialization;

namespace GalriTia.bulkWaterMark.Core.Composition
{
    public class OutputSettings
    {
        [XmlElement("OutputFileMode")]
        public OutputFileMode OutputFileMode { get; set; }
    }

    /// <summary>
    /// Tells where rendered images are written.
    /// </summary>
    public enum OutputFileMode
    {
        NewFolder,
        OriginalFolder,
        /// <summary>
        /// Asks the user for the output folder.
        /// </summary>
        Prompt
    };
}
