/*
 * Binds the gif extension to a FreeImage input reader that adds no behaviour to its base.
 */
using System.Xml.Serialization;
using GalriTia.GrfX.Framework.IO.InputReaders;

namespace GalriTia.GrfX.Framework.IO.FreeImage.InputReaders
{
	[IOFileExtensions("gif")]
	[XmlType(TypeName = "GifInputReader")]
	public class GifInputReader : FreeImageInputReader
	{
	}
}
