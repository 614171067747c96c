/*
 * Marks the FreeImage-based reader as the one handling files with the bmp extension.
 */
using System.Xml.Serialization;

namespace GalriTia.GrfX.Framework.IO.FreeImage.InputReaders
{
	[IOFileExtensions("bmp")]
	[XmlType(TypeName = "BitmapInputReaders")]
	public class BitmapInputReader : FreeImageInputReader
	{
	}
}
