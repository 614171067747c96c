/*
 * Claims the webp extension for a FreeImage input reader without overrides.
 */
using System.Xml.Serialization;

namespace GalriTia.GrfX.Framework.IO.FreeImage.InputReaders
{
	[IOFileExtensions("webp")]
	[XmlType(TypeName = "WebPInputReader")]
	public class WebPInputReader : FreeImageInputReader
	{
	}
}
