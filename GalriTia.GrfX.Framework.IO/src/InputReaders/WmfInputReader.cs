/*
 * Registers a MetafileInputReader subclass for the "wmf" extension; reading comes entirely from
 * the base class.
 */
using System.Drawing.Imaging;
using GalriTia.Common;
using System.Xml.Serialization;
using GalriTia.GrfX.Framework.IO.InputReaders;

namespace GalriTia.GrfX.Framework.IO.InputReaders
{
    [IOFileExtensions("wmf")]
    [XmlType("WmfInputReader")]
    public class WmfInputReader : MetafileInputReader
    {
        /// <summary>
        /// A public parameterless constructor is required by the new() constraint of
        /// InputReaderPlugIn&lt;T&gt; and by XmlSerializer.
        /// </summary>
        public WmfInputReader()
        { 
        }
    }
}
