/*
 * Base for readers that decode a whole stream into a Bitmap: the stream is rewound, copied into a
 * byte array and passed to an ImageConverter, and an empty stream yields null.
 */
using System.Drawing;
using System.IO;

namespace GalriTia.GrfX.Framework.IO.InputReaders
{
	public abstract class ImageInputReader : InputReaderBase
	{
		private ImageConverter imageConverter = new ImageConverter();

		protected override Bitmap OnRead(Stream inputStream, IInputReaderSettings inputReaderSettings)
		{
			inputStream.Seek(0L, SeekOrigin.Begin);
			long length = inputStream.Length - inputStream.Position;
			if (length == 0)
			{
				return null;
			}
			byte[] buffer = new byte[length];
			inputStream.Read(buffer, 0, buffer.Length);

			return (Bitmap)imageConverter.ConvertFrom(buffer);
		}
	}
}
