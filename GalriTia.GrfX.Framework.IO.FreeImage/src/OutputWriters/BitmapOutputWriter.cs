/*
 * Writes bmp files through the FreeImage output writer by supplying FIF_BMP as the FreeImage
 * format used when saving.
 */
using System.Xml.Serialization;
using FreeImageAPI;

namespace GalriTia.GrfX.Framework.IO.FreeImage.OutputWriters
{
	[IOFileExtensions("bmp")]
	[XmlType(TypeName = "BitmapOutputWriter")]
	public class BitmapOutputWriter : FreeImageOutputWriter
	{
		#region Properties (1)

		// Protected Properties (1) 

		protected override FREE_IMAGE_FORMAT ImageFormat { get { return FREE_IMAGE_FORMAT.FIF_BMP; } }

		#endregion Properties
	}
}
