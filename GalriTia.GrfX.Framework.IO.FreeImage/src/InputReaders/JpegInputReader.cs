/*
 * Reads JPEG files through the shared FreeImage loading path and changes only the load flags,
 * asking for EXIF-driven rotation when the settings request it.
 */
using System.Xml.Serialization;
using FreeImageAPI;
using GalriTia.GrfX.Framework.IO.InputReaders;

namespace GalriTia.GrfX.Framework.IO.FreeImage.InputReaders
{
    [XmlType("JpegInputReader"), IOFileExtensions(new[] { "jpg", "jpeg" })]
	public class JpegInputReader : FreeImageInputReader
	{
		protected override FREE_IMAGE_LOAD_FLAGS OnGetLoadFlags(IInputReaderSettings inputReaderSettings)
		{
			// Null settings fall back to the default flags.
			if (inputReaderSettings != null && inputReaderSettings.AutoRotate)
			{
				return FREE_IMAGE_LOAD_FLAGS.JPEG_EXIFROTATE;
			}
			return base.OnGetLoadFlags(inputReaderSettings);
		}
	}
}
