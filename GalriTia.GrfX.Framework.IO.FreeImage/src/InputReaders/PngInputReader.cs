/*
 * Ties the png extension to the FreeImage input reader with no changes of its own.
 */
using System.Xml.Serialization;

namespace GalriTia.GrfX.Framework.IO.FreeImage.InputReaders
{
	[IOFileExtensions("png")]
	[XmlType(TypeName = "PngInputReader")]
	public class PngInputReader : FreeImageInputReader
	{
	}
}
