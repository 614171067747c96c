/*
 * Declares an empty FreeImageInputReader subclass, so all reading is inherited; its attributes
 * only attach the "hdr" extension and XML type name.
 */
using GalriTia.GrfX.Framework.PlugIns.IO;
using GalriTia.GrfX.Framework.IO.FreeImage.PlugIns.InputReaders;

using System.Xml.Serialization;
using GalriTia.Common.PlugIn;

namespace GalriTia.GrfX.Framework.IO.FreeImage.InputReaders
{
    [XmlType("HdrInputReader")]
    [IOFileExtensions("hdr")]
    public class HdrInputReader : FreeImageInputReader
    {
    }
}
