using System.Drawing;
using GalriTia.GrfX;
using Xunit;

namespace GalriTia.Tests.GrfX
{
	public class RendererTests
	{
		[Fact]
		public void RenderToBitmap_CompositesAtRectangleAngleAndTransparency()
		{
			var red = new TestLayer(new RectangleF(0, 0, 20, 20), Color.Red);
			// 40 x 10 bar turned upright about its centre (50, 5): x 45..55, y -15..25.
			var blue = new TestLayer(new RectangleF(30, 0, 40, 10), Color.Blue) { Angle = 90, Transparency = 128 };
			var layers = new[] { red, blue };

			Assert.Equal(new RectangleF(0, -15, 55, 40), Renderer.GetTotalRectangle(layers));
			using (var renderer = new Renderer(null, layers))
			using (var bitmap = renderer.RenderToBitmap())
			{
				Assert.Equal(new Size(55, 40), bitmap.Size);
				Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(10, 25).ToArgb());
				Color bar = bitmap.GetPixel(50, 35);
				Assert.Equal(255, bar.B);
				Assert.InRange(bar.A, 120, 136);
				Assert.Equal(0, bitmap.GetPixel(35, 25).A);
			}
		}

		[Fact]
		public void RenderToGraphics_DrawsAtTheRenderablesOwnCoordinates()
		{
			// A trimmed layer keeps its place on the editor canvas: its square is 25..45.
			var layer = new TestLayer(new RectangleF(20, 20, 30, 30), Color.Green) { Margin = 5, TrimTransparentPixels = true };
			using (var canvas = new Bitmap(60, 60))
			{
				using (var graphics = Graphics.FromImage(canvas))
				using (var renderer = new Renderer(null, new[] { layer }))
					renderer.RenderToGraphics(graphics);
				Assert.Equal(Color.Green.ToArgb(), canvas.GetPixel(26, 44).ToArgb());
				Assert.Equal(0, canvas.GetPixel(23, 23).A);
			}
		}

		[Fact]
		public void RenderToBitmap_TrimsTransparentBorder_NullWhenNothingVisible()
		{
			var layer = new TestLayer(new RectangleF(0, 0, 30, 30), Color.Green) { Margin = 5 };
			using (var renderer = new Renderer(null, new[] { layer }) { TrimTransparentPixels = true })
			{
				using (var bitmap = renderer.RenderToBitmap())
					Assert.Equal(new Size(20, 20), bitmap.Size);
				layer.IsVisible = false;
				Assert.Null(renderer.RenderToBitmap());
			}
		}

		[Fact]
		public void RenderableException_MarkedWhenRenderExceptions_LeftOutOtherwise()
		{
			var good = new TestLayer(new RectangleF(0, 0, 10, 10), Color.Blue);
			var failing = new TestLayer(new RectangleF(20, 0, 30, 30), Color.Blue) { Exception = new RenderableException("missing", RenderableExceptionType.Error) };
			var layers = new[] { good, failing };
			using (var renderer = new Renderer(null, layers))
			{
				using (var marked = renderer.RenderToBitmap())
				{
					Assert.Equal(new Size(50, 30), marked.Size);
					Color marker = marked.GetPixel(35, 20);
					Assert.True(marker.A > 0 && marker.R > marker.B, marker.ToString());
				}
				renderer.RenderExceptions = false;
				using (var plain = renderer.RenderToBitmap())
					Assert.Equal(new Size(10, 10), plain.Size);
			}
		}

		[Fact]
		public void RendererCache_RegisteredByOwnerUntilDisposed()
		{
			var owner = new object();
			RendererCache found;
			Assert.False(RendererCache.TryGetRendererCache(owner, out found));
			var cache = new RendererCache(owner);
			Assert.True(RendererCache.TryGetRendererCache(owner, out found));
			Assert.Same(cache, found);
			cache.Dispose();
			Assert.False(RendererCache.TryGetRendererCache(owner, out found));
		}
	}
}
