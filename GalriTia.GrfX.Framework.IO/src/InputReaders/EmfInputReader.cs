/*
 * Registers a MetafileInputReader subclass for the "emf" extension; all reading logic comes from
 * the base class.
 */
using System.Xml.Serialization;
using GalriTia.GrfX.Framework.IO.InputReaders;

namespace GalriTia.GrfX.Framework.IO.InputReaders
{
    [IOFileExtensions("emf")]
    [XmlType("EmfInputReader")]
    public class EmfInputReader : MetafileInputReader
    {
        /// <summary>
        /// Kept public and parameterless to satisfy the new() constraint of
        /// InputReaderPlugIn&lt;T&gt;, which EmfInputReaderPlugIn closes over this type.
        /// </summary>
        public EmfInputReader()
        { 
        }
    }
}
