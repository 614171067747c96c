/*
 * Handles both tif and tiff extensions through the unchanged FreeImage input reader.
 */
using System.Xml.Serialization;

namespace GalriTia.GrfX.Framework.IO.FreeImage.InputReaders
{
	[IOFileExtensions("tif", "tiff")]
	[XmlType(TypeName = "TiffInputReader")]
	public class TiffInputReader : FreeImageInputReader
	{
	}
}
