using System.Drawing;
using System.Drawing.Drawing2D;
using GalriTia.Common.Extensions;
using Xunit;

namespace GalriTia.Tests.Common
{
	public class BitmapExtensionsTests
	{
		/// <summary>
		/// 200x100 at 72 dpi: a blue band in the left quarter, red elsewhere.
		/// </summary>
		private static Bitmap CreateSource()
		{
			var bitmap = new Bitmap(200, 100);
			bitmap.SetResolution(72, 72);
			using (var graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(Color.Red);
				graphics.FillRectangle(Brushes.Blue, 0, 0, 50, 100);
			}
			return bitmap;
		}

		[Theory]
		[InlineData(BitmapResizeMode.Stretch, 50, 50, true)]
		[InlineData(BitmapResizeMode.Fit, 50, 25, true)]
		[InlineData(BitmapResizeMode.Cut, 50, 50, false)]
		[InlineData(BitmapResizeMode.None, 200, 100, true)]
		public void ResizeFollowsMode(BitmapResizeMode mode, int width, int height, bool leftBandKept)
		{
			using (var source = CreateSource())
			using (var result = source.Resize(50f, 50f, mode, InterpolationMode.HighQualityBicubic))
			{
				Assert.Equal(new Size(width, height), result.Size);
				Assert.Equal(72f, result.HorizontalResolution);
				// Cut fills 50x50 with the 100x50 scaled image and crops a quarter on each side.
				Assert.Equal(leftBandKept, result.GetPixel(2, height / 2).B > 200);
			}
		}

		[Fact]
		public void RotateGrowsToRotatedBounds()
		{
			using (var source = CreateSource())
			using (var result = source.Rotate(90, InterpolationMode.HighQualityBicubic))
				Assert.Equal(new Size(100, 200), result.Size);
		}
	}
}
