using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using GalriTia.GrfX.Framework.IO.InputReaders;
using GalriTia.GrfX.Framework.IO.OutputWriters;
using Xunit;
using Gdi = GalriTia.GrfX.Framework.IO;
using Fi = GalriTia.GrfX.Framework.IO.FreeImage;

namespace GalriTia.Tests.IO
{
	/// <summary>
	/// The GDI+ readers and writers (GalriTia.GrfX.Framework.IO) on libgdiplus and the FreeImage ones
	/// (GalriTia.GrfX.Framework.IO.FreeImage) on libfreeimage, used directly: their plug-ins cannot load under Mono.
	/// </summary>
	public class ReaderWriterTests
	{
		[Theory]
		// libgdiplus writes no resolution and no GIF transparency.
		[InlineData(typeof(Gdi.OutputWriters.BitmapOutputWriter), typeof(Gdi.InputReaders.BitmapInputReader), false, false)]
		[InlineData(typeof(Gdi.OutputWriters.PngOutputWriter), typeof(Gdi.InputReaders.PngInputReader), true, false)]
		[InlineData(typeof(Gdi.OutputWriters.GifOutputWriter), typeof(Gdi.InputReaders.GifInputReader), false, false)]
		[InlineData(typeof(Gdi.OutputWriters.TiffOutputWriter), typeof(Gdi.InputReaders.TiffInputReader), true, false)]
		[InlineData(typeof(Gdi.OutputWriters.JpegOutputWriter), typeof(Gdi.InputReaders.JpegInputReader), false, false)]
		[InlineData(typeof(Fi.OutputWriters.BitmapOutputWriter), typeof(Fi.InputReaders.BitmapInputReader), false, true)]
		[InlineData(typeof(Fi.OutputWriters.PngOutputWriter), typeof(Fi.InputReaders.PngInputReader), true, true)]
		[InlineData(typeof(Fi.OutputWriters.GifOutputWriter), typeof(Fi.InputReaders.GifInputReader), true, false)]
		[InlineData(typeof(Fi.OutputWriters.TiffOutputWriter), typeof(Fi.InputReaders.TiffInputReader), true, true)]
		[InlineData(typeof(Fi.OutputWriters.JpegOutputWriter), typeof(Fi.InputReaders.JpegInputReader), false, true)]
		[InlineData(typeof(Fi.OutputWriters.TgaOutputWriter), typeof(Fi.InputReaders.TgaInputReader), true, false)]
		[InlineData(typeof(Fi.OutputWriters.WebPOutputWriter), typeof(Fi.InputReaders.WebPInputReader), true, false)]
		[InlineData(typeof(Fi.OutputWriters.Jpeg2kOutputWriter), typeof(Fi.InputReaders.Jpeg2kInputReader), false, false)]
		[InlineData(typeof(Fi.OutputWriters.HdrOutputWriter), typeof(Fi.InputReaders.HdrInputReader), false, false)]
		public void RoundTrip_KeepsSizeTransparencyAndResolution(Type writerType, Type readerType, bool transparent, bool resolution)
		{
			using (var image = HalfRedHalfClear(48, 40))
			using (var stream = new MemoryStream())
			{
				((IOutputWriter) Activator.CreateInstance(writerType)).Write(image, stream);
				stream.Position = 0;
				using (var read = ((IInputReader) Activator.CreateInstance(readerType)).Read(stream))
				{
					Assert.Equal(new Size(48, 40), read.Size);
					Assert.True(IsRed(read.GetPixel(5, 20)), read.GetPixel(5, 20).ToString());
					if (transparent)
						Assert.Equal(0, read.GetPixel(40, 20).A);
					if (resolution)
						Assert.Equal(150, read.HorizontalResolution, 0);
				}
			}
		}

		[Fact]
		public void JpegQuality_LowerQualityWritesSmallerFile()
		{
			Assert.True(WriteLength(new Gdi.OutputWriters.JpegOutputWriter(), new Gdi.OutputWriters.JpegOutputWriterSettings { Compression = 10 })
				< WriteLength(new Gdi.OutputWriters.JpegOutputWriter(), new Gdi.OutputWriters.JpegOutputWriterSettings { Compression = 95 }));
			Assert.True(WriteLength(new Fi.OutputWriters.JpegOutputWriter(), new Fi.OutputWriters.JpegOutputWriterSettings { Compression = 10 })
				< WriteLength(new Fi.OutputWriters.JpegOutputWriter(), new Fi.OutputWriters.JpegOutputWriterSettings { Compression = 95 }));
		}

		[Fact]
		public void TiffCompression_NoneWritesLargerFileThanLzw()
		{
			Assert.True(WriteLength(new Fi.OutputWriters.TiffOutputWriter(), new Fi.OutputWriters.TiffOutputWriterSettings { Compression = Fi.OutputWriters.TiffCompression.LZW })
				< WriteLength(new Fi.OutputWriters.TiffOutputWriter(), new Fi.OutputWriters.TiffOutputWriterSettings { Compression = Fi.OutputWriters.TiffCompression.None }));
		}

		[Theory]
		[InlineData(false, 0)]
		[InlineData(true, 1)]
		public void PngInterlaced_SetsTheInterlaceMethodOfTheHeader(bool interlaced, byte interlaceMethod)
		{
			using (var image = HalfRedHalfClear(48, 40))
			using (var stream = new MemoryStream())
			{
				new Fi.OutputWriters.PngOutputWriter().Write(image, stream, new Fi.OutputWriters.PngOutputWriterSettings { Interlaced = interlaced });
				// Signature (8), IHDR length and type (8), width, height, depth, colour type, compression, filter (12).
				Assert.Equal(interlaceMethod, stream.ToArray()[28]);
			}
		}

		/// <summary>
		/// FreeImage only: libgdiplus gives no EXIF properties for an image read from a stream, so the GDI+ JPEG
		/// reader cannot see the tag here.
		/// </summary>
		[Fact]
		public void JpegWithOrientationTag_IsReadUpright()
		{
			byte[] jpeg;
			using (var image = HalfRedHalfClear(48, 24))
			using (var stream = new MemoryStream())
			{
				new Fi.OutputWriters.JpegOutputWriter().Write(image, stream);
				jpeg = WithOrientation(stream.ToArray(), 6);
			}
			var reader = new Fi.InputReaders.JpegInputReader();
			// Orientation 6: the picture is turned a quarter clockwise, its left (red) half on top.
			using (var read = reader.Read(new MemoryStream(jpeg), new InputReaderSettings { AutoRotate = true }))
			{
				Assert.Equal(new Size(24, 48), read.Size);
				Assert.True(IsRed(read.GetPixel(12, 6)));
				Assert.False(IsRed(read.GetPixel(12, 42)));
			}
			using (var read = reader.Read(new MemoryStream(jpeg)))
				Assert.Equal(new Size(48, 24), read.Size);
		}

		[Fact]
		public void RefusedSave_IsReportedAsError_AndWritesNothing()
		{
			// OpenJPEG cannot make its resolution levels for a side below 32 pixels.
			using (var image = HalfRedHalfClear(20, 20))
			using (var stream = new MemoryStream())
			{
				var error = Assert.Throws<OutputWriterException>(() => new Fi.OutputWriters.Jpeg2kOutputWriter().Write(image, stream, (OutputWriterSettings) new Fi.OutputWriters.Jpeg2kOutputWriterSettings()));
				Assert.IsType<InvalidOperationException>(error.InnerException);
				Assert.Equal(0, stream.Length);
			}
		}

		private static Bitmap HalfRedHalfClear(int width, int height)
		{
			var bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			bitmap.SetResolution(150, 150);
			using (var graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(Color.Transparent);
				graphics.FillRectangle(Brushes.Red, 0, 0, width / 2, height);
			}
			return bitmap;
		}

		private static bool IsRed(Color color)
		{
			return color.A == 255 && color.R > 200 && color.G < 60 && color.B < 60;
		}

		private static long WriteLength(IOutputWriter writer, OutputWriterSettings settings)
		{
			using (var image = new Bitmap(64, 64))
			using (var stream = new MemoryStream())
			{
				var random = new Random(1);
				for (int y = 0; y < 64; y++)
					for (int x = 0; x < 64; x++)
						image.SetPixel(x, y, y < 32 ? Color.FromArgb(random.Next(256), random.Next(256), random.Next(256)) : Color.White);
				writer.Write(image, stream, settings);
				return stream.Length;
			}
		}

		// An APP1 Exif segment after the JPEG's start marker, holding only the orientation tag (274).
		private static byte[] WithOrientation(byte[] jpeg, byte orientation)
		{
			byte[] tiff = { 0x49, 0x49, 0x2A, 0, 8, 0, 0, 0, 1, 0, 0x12, 0x01, 3, 0, 1, 0, 0, 0, orientation, 0, 0, 0, 0, 0, 0, 0 };
			byte[] exif = new byte[] { 0x45, 0x78, 0x69, 0x66, 0, 0 }.Concat(tiff).ToArray();
			int length = exif.Length + 2;
			return jpeg.Take(2).Concat(new byte[] { 0xFF, 0xE1, (byte) (length >> 8), (byte) length }).Concat(exif).Concat(jpeg.Skip(2)).ToArray();
		}
	}
}
