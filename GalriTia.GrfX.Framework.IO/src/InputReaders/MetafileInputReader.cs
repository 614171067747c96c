/*
 * Turns vector images into raster ones by drawing the stream's image onto a new Bitmap of the same
 * pixel size.
 */
using System.Drawing;
using System.IO;

namespace GalriTia.GrfX.Framework.IO.InputReaders
{
	public abstract class MetafileInputReader : ImageInputReader
	{
		protected override Bitmap OnRead(Stream inputStream, IInputReaderSettings inputReaderSettings)
		{
			using (Image image = Image.FromStream(inputStream))
			{
				Bitmap bitmap = new Bitmap(image.Width, image.Height);
				// DrawImage at a point scales by DPI, so matching resolutions makes the drawing
				// fill the bitmap exactly.
				bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					graphics.DrawImage(image, 0, 0);
				}
				return bitmap;
			}
		}
	}
}
