/*
 * Configures FreeImage-based JPEG and JPEG 2000 writers. A shared settings base keeps an integer
 * Compression value, first set to 80, in the InitializeProperty/GetProperty/SetProperty store and
 * exposes it as an XML attribute. Each writer fixes its FreeImage output format. In Write, each
 * one turns a compression number straight into save flags, calls SaveToStream, and passes the
 * boolean result to EnsureSaved.
 */
using System.Xml.Serialization;
using FreeImageAPI;
using GalriTia.GrfX.Framework.IO.OutputWriters;

namespace GalriTia.GrfX.Framework.IO.FreeImage.OutputWriters
{
	public abstract class CompressionOutputWriterSettings : OutputWriterSettings
	{
		public CompressionOutputWriterSettings()
		{
			InitializeProperty("Compression" , 80);
		}

		[XmlAttribute("Compression")]
		public int Compression
		{
			get { return GetProperty<int>("Compression"); }
			set { SetProperty(value, "Compression"); }
		}
	}

	[XmlType("Jpeg2kOutputWriterSettings")]
	public class Jpeg2kOutputWriterSettings : CompressionOutputWriterSettings
	{
		public Jpeg2kOutputWriterSettings()
		{
			// This runs after the base constructor's call with 80 and supplies 16 as the JPEG 2000
			// value.
			InitializeProperty("Compression" , 16);
		}
	}

	[XmlType("JpegOutputWriter") , IOFileExtensions(new string[] { "jpg", "jpeg" }, SupportsMetadata=true)]
	public class JpegOutputWriter : FreeImageOutputWriter<JpegOutputWriterSettings>
	{
		protected override FREE_IMAGE_FORMAT ImageFormat
		{
			get { return FREE_IMAGE_FORMAT.FIF_JPEG; }
		}

		protected override void Write(FIBITMAP freeImageBitmap , System.IO.Stream outputStream , JpegOutputWriterSettings outputWriterSettings)
		{
			// Without settings this uses FreeImage's normal JPEG quality flag; otherwise the
			// Compression integer itself becomes the flag value.
			var saveFlags = (FREE_IMAGE_SAVE_FLAGS) ((outputWriterSettings == null) ? (int) FREE_IMAGE_SAVE_FLAGS.JPEG_QUALITYNORMAL : outputWriterSettings.Compression);
            EnsureSaved(FreeImageAPI.FreeImage.SaveToStream(freeImageBitmap, outputStream, ImageFormat, saveFlags));
        }
	}

	[XmlType("Jpeg2kOutputWriter") , IOFileExtensions(new string[] { "jp2" }, SupportsMetadata=true)]
	public class Jpeg2kOutputWriter : FreeImageOutputWriter<Jpeg2kOutputWriterSettings>
	{
		protected override FREE_IMAGE_FORMAT ImageFormat
		{
			get { return FREE_IMAGE_FORMAT.FIF_JP2; }
		}

		protected override void Write(FIBITMAP freeImageBitmap , System.IO.Stream outputStream , Jpeg2kOutputWriterSettings outputWriterSettings)
		{
            EnsureSaved(FreeImageAPI.FreeImage.SaveToStream(freeImageBitmap, outputStream, ImageFormat, (FREE_IMAGE_SAVE_FLAGS)outputWriterSettings.Compression));
		}
	}
}
