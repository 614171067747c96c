/*
 * Associates tga files with the FreeImage input reader and adds nothing beyond its base.
 */
using System.Xml.Serialization;

namespace GalriTia.GrfX.Framework.IO.FreeImage.InputReaders
{
	[IOFileExtensions("tga")]
	[XmlType(TypeName = "TgaInputReader")]
	public class TgaInputReader : FreeImageInputReader
	{
	}
}
