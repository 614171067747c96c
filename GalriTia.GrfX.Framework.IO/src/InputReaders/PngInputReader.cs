/*
 * Registers an ImageInputReader subclass for the "png" extension, inheriting all reading behaviour
 * unchanged.
 */
using GalriTia.GrfX.Framework.IO.InputReaders;
using System.Xml.Serialization;

namespace GalriTia.GrfX.Framework.IO.InputReaders
{
    /// <summary>
    /// The XmlType name, not the class name, is what appears in serialized XML.
    /// </summary>
    [XmlType("PngInputReader")]
    [IOFileExtensions("png")]
    public class PngInputReader : ImageInputReader
    {
        public PngInputReader() { }
    }
}
