/*
 * Reads jp2 files through the FreeImage base reader. It overrides only the choice of load flags,
 * so that an auto-rotate setting selects the EXIF rotation flag.
 */
using System.Xml.Serialization;
using FreeImageAPI;
using GalriTia.GrfX.Framework.IO.InputReaders;

namespace GalriTia.GrfX.Framework.IO.FreeImage.InputReaders
{
	[IOFileExtensions("jp2")]
	[XmlType(TypeName = "Jpeg2kInputReader")]
	public class Jpeg2kInputReader : FreeImageInputReader
	{
		#region Methods (1)

		// Protected Methods (1) 

		protected override FREE_IMAGE_LOAD_FLAGS OnGetLoadFlags(IInputReaderSettings inputReaderSettings)
		{
			// Null settings skip the auto-rotate check and fall through to the base flags, so a
			// missing settings object is accepted.
			if (inputReaderSettings != null && inputReaderSettings.AutoRotate)
				return FREE_IMAGE_LOAD_FLAGS.JPEG_EXIFROTATE;

			return base.OnGetLoadFlags(inputReaderSettings);
		}

		#endregion Methods
	}
}
