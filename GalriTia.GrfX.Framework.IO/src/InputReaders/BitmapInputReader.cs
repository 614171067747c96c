/*
 * Registers an ImageInputReader subclass for the "bmp" extension; it adds no reading behaviour of
 * its own.
 */
using System.Xml.Serialization;

namespace GalriTia.GrfX.Framework.IO.InputReaders
{
    /// <summary>
    /// XmlSerializer uses the XmlType name rather than the class name, so changing it stops earlier
    /// serialized data from matching.
    /// </summary>
    [IOFileExtensions("bmp")]
    [XmlType("BitmapInputReaders")]
    public class BitmapInputReader : ImageInputReader
    {
        public BitmapInputReader() 
        { 
        }
    }
}
