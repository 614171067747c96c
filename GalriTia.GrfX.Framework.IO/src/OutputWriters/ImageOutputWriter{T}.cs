/*
 * Base for writers that save with Image.Save in the format a subclass supplies; subclasses can
 * override OnWrite and use the encoder lookup to pass encoder parameters.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace GalriTia.GrfX.Framework.IO.OutputWriters
{
	public abstract class ImageOutputWriter<T> : OutputWriterBase<T> where T : OutputWriterSettings
	{
		protected abstract ImageFormat ImageFormat
		{
			get;
		}

		protected override void OnWrite(Image image, Stream outputStream, T outputWriterSettings)
		{
			image.Save(outputStream, ImageFormat);
		}

		protected ImageCodecInfo GetEncoderInfo(ImageFormat format)
		{
			// Returns null when no installed encoder matches the format's GUID.
			return ImageCodecInfo.GetImageEncoders().ToList<ImageCodecInfo>().Find((ImageCodecInfo codec) => codec.FormatID == format.Guid);
		}
	}
}
