using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using GalriTia.GrfX.Framework.Helpers.Exif;
using Xunit;

namespace GalriTia.Tests.Framework
{
	public class ExifTests
	{
		[Fact]
		public void CopyMetadata_CarriesTagsAndResolution_LeavesOutTagsToIgnore()
		{
			string path = Path.GetTempFileName();
			try
			{
				using (var source = new MemoryStream(JpegWithExif()))
				using (var target = new MemoryStream())
				{
					using (var bitmap = new Bitmap(8, 8))
						bitmap.Save(target, ImageFormat.Jpeg);
					CopyExifMetadataHelper.CopyMetadata(source, target, new CopyExifMetadataFlags { TagsToIgnore = new[] { ExifTag.Orientation }, Resolution = 300 });
					File.WriteAllBytes(path, target.ToArray());
				}

				var properties = ImageFile.FromFile(path).Properties;
				Assert.Equal("Maker", properties[ExifTag.Make].ToString());
				Assert.Equal("N", properties[ExifTag.GPSLatitudeRef].ToString());
				Assert.False(properties.ContainsKey(ExifTag.Orientation));
				Assert.Equal("300 dots per inch", properties[ExifTag.XResolution].ToString());
				using (var image = Image.FromFile(path))
					Assert.Equal(8, image.Width);
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void FromFile_ReadsTagsAndGpsPosition_NullForNonImage()
		{
			string path = Path.GetTempFileName();
			try
			{
				File.WriteAllBytes(path, JpegWithExif());
				var properties = ImageFile.FromFile(path).Properties;
				Assert.Equal("Maker", properties[ExifTag.Make].ToString());
				Assert.Equal("North", properties[ExifTag.GPSLatitudeRef].Value.ToString());
				var latitude = Assert.IsType<GPSLatitudeLongitude>(properties[ExifTag.GPSLatitude]);
				Assert.Equal(new long[] { 48, 30, 1234, 100 }, new[] { latitude.Degrees.Numerator, latitude.Minutes.Numerator, latitude.Seconds.Numerator, latitude.Seconds.Denominator });

				File.WriteAllText(path, "no image");
				Assert.Null(ImageFile.FromFile(path));
			}
			finally
			{
				File.Delete(path);
			}
		}

		private static byte[] PlainJpeg()
		{
			using (var bitmap = new Bitmap(8, 8))
			using (var stream = new MemoryStream())
			{
				bitmap.Save(stream, ImageFormat.Jpeg);
				return stream.ToArray();
			}
		}

		/// <summary>
		/// An 8 x 8 JPEG with an Exif segment: Make "Maker", Orientation 6 and GPS latitude 48° 30' 12.34" N.
		/// </summary>
		internal static byte[] JpegWithExif()
		{
			var tiff = new MemoryStream();
			var writer = new BinaryWriter(tiff);
			writer.Write(Encoding.ASCII.GetBytes("II*\0"));
			writer.Write(8);
			// Zeroth IFD at 8: Make (text at 50), Orientation, GPS IFD pointer (56); next IFD none.
			writer.Write((short) 3);
			WriteEntry(writer, 271, 2, 6, 50);
			WriteEntry(writer, 274, 3, 1, 6);
			WriteEntry(writer, 34853, 4, 1, 56);
			writer.Write(0);
			writer.Write(Encoding.ASCII.GetBytes("Maker\0"));
			// GPS IFD at 56: GPSLatitudeRef "N", GPSLatitude (rationals at 86).
			writer.Write((short) 2);
			WriteEntry(writer, 1, 2, 2, 'N');
			WriteEntry(writer, 2, 5, 3, 86);
			writer.Write(0);
			foreach (int value in new[] { 48, 1, 30, 1, 1234, 100 })
				writer.Write(value);

			byte[] body = Encoding.ASCII.GetBytes("Exif\0\0").Concat(tiff.ToArray()).ToArray();
			byte[] jpeg = PlainJpeg();
			var segment = new byte[] { 0xFF, 0xE1, (byte) ((body.Length + 2) >> 8), (byte) (body.Length + 2) };
			return jpeg.Take(2).Concat(segment).Concat(body).Concat(jpeg.Skip(2)).ToArray();
		}

		private static void WriteEntry(BinaryWriter writer, ushort tag, ushort type, int count, int value)
		{
			writer.Write(tag);
			writer.Write(type);
			writer.Write(count);
			writer.Write(value);
		}
	}
}
