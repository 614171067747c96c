/*
 * Saves JPEG images with an explicit quality encoder parameter instead of the base class's plain
 * format-only save.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace GalriTia.GrfX.Framework.IO.OutputWriters
{
	[System.Xml.Serialization.XmlType("JpegOutputWriter")]
	[IOFileExtensions("jpg", "jpeg")]
	public class JpegOutputWriter : ImageOutputWriter<JpegOutputWriterSettings>
	{
		protected override ImageFormat ImageFormat => ImageFormat.Jpeg;

		protected override void OnWrite(Image image, Stream outputStream, JpegOutputWriterSettings outputWriterSettings)
		{
			// With no settings the quality is 100; otherwise Compression is used, e.g. freshly
			// created settings start at 80 and give quality 80.
			int quality = ((outputWriterSettings != null) ? outputWriterSettings.Compression : 100);
			EncoderParameters encoderParameters = new EncoderParameters();
			encoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
			image.Save(outputStream, GetEncoderInfo(ImageFormat.Jpeg), encoderParameters);
		}
	}
}
