/*
 * Registers an ImageInputReader subclass for both "tif" and "tiff", so either extension maps to
 * this one reader.
 */
using GalriTia.GrfX.Framework.IO.InputReaders;
using System.Xml.Serialization;

namespace GalriTia.GrfX.Framework.IO.InputReaders
{
    /// <summary>
    /// Serialized XML refers to this reader by the XmlType name given here.
    /// </summary>
    [XmlType("TiffInputReader")]
    [IOFileExtensions("tif", "tiff")]
    public class TiffInputReader : ImageInputReader
    {
        public TiffInputReader() { }
    }
}
