/*
 * Routes psd files to a FreeImage input reader that inherits all of its behaviour.
 */
using System.Xml.Serialization;

namespace GalriTia.GrfX.Framework.IO.FreeImage.InputReaders
{
	[IOFileExtensions("psd")]
	[XmlType(TypeName = "PhotoshopInputReader")]
	public class PhotoshopInputReader : FreeImageInputReader
	{
	}
}
