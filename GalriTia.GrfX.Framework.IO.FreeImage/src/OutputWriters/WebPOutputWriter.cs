/*
 * Writes webp files, declared as supporting transparency, by overriding the save step. The bitmap,
 * target stream and FIF_WEBP format go straight to FreeImage's SaveToStream. Its success result is
 * then handed to EnsureSaved.
 */
using System.IO;
using System.Xml.Serialization;
using FreeImageAPI;
using GalriTia.GrfX.Framework.IO.OutputWriters;

namespace GalriTia.GrfX.Framework.IO.FreeImage.OutputWriters
{
	[IOFileExtensions("webp", SupportsTransparency = true)]
	[XmlType(TypeName = "WebPOutputWriter")]
	public class WebPOutputWriter : FreeImageOutputWriter<WebPOutputWriterSettings>
	{
		#region Properties (1)

		// Protected Properties (1) 

		protected override FREE_IMAGE_FORMAT ImageFormat { get { return FREE_IMAGE_FORMAT.FIF_WEBP; } }

		#endregion Properties

		#region Methods (1)

		// Protected Methods (1) 

		protected override void Write(FIBITMAP freeImageBitmap, Stream outputStream, WebPOutputWriterSettings outputWriterSettings)
		{
			// The Compression value is cast to FREE_IMAGE_SAVE_FLAGS with no mapping, so its
			// number reaches FreeImage as save flags exactly as stored.
			EnsureSaved(FreeImageAPI.FreeImage.SaveToStream(freeImageBitmap, outputStream, ImageFormat, (FREE_IMAGE_SAVE_FLAGS)outputWriterSettings.Compression));
		}

		#endregion Methods
	}
}
