using System.Drawing;
using System.IO;

namespace GalriTia.GrfX.Framework.IO.InputReaders
{
	public abstract class ImageInputReader : InputReaderBase
	{
		private ImageConverter imageConverter = new ImageConverter();

		protected override Bitmap OnRead(Stream inputStream, IInputReaderSettings inputReaderSettings)
		{
			// Rewinds first so the whole stream is read even if the caller already advanced it; an
			// empty stream returns null.
			inputStream.Seek(0L, SeekOrigin.Begin);
			long num = inputStream.Length - inputStream.Position;
			if (num == 0)
			{
				return null;
			}
			byte[] array = new byte[num];
			inputStream.Read(array, 0, array.Length);

			return (Bitmap)imageConverter.ConvertFrom(array);
		}
	}
}
