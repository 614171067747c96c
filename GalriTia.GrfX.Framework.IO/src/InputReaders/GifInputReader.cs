/*
 * Registers an ImageInputReader subclass for the "gif" extension, with no behaviour beyond the
 * base class.
 */
using GalriTia.GrfX.Framework.IO.InputReaders;
using System.Xml.Serialization;

namespace GalriTia.GrfX.Framework.IO.InputReaders
{
    /// <summary>
    /// XmlSerializer reads and writes this type under the XmlType name, so renaming it breaks
    /// matching with stored XML.
    /// </summary>
    [XmlType("GifInputReader")]
    [IOFileExtensions("gif")]
    public class GifInputReader : ImageInputReader
    {
        public GifInputReader() { }
    }
}
