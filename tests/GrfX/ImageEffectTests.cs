using System;
using System.Drawing;
using System.Linq;
using GalriTia.GrfX;
using GalriTia.GrfX.ImageFX;
using Xunit;

namespace GalriTia.Tests.GrfX
{
	/// <summary>
	/// Each effect on a 40 x 40 layer holding a red square from 10 to 30, through the Renderer.
	/// </summary>
	public class ImageEffectTests
	{
		private static TestLayer Square(params ImageEffectBase[] effects)
		{
			var layer = new TestLayer(new RectangleF(0, 0, 40, 40), Color.Red) { Margin = 10 };
			foreach (var effect in effects)
				layer.ImageFX.Add(effect);
			return layer;
		}

		/// <summary>
		/// The rendered layer and a reader of its pixels in layer coordinates.
		/// </summary>
		private static Func<int, int, Color> Render(TestLayer layer, out Rectangle bounds)
		{
			var total = Rectangle.Round(Renderer.GetTotalRectangle(new[] { layer }));
			bounds = total;
			using (var renderer = new Renderer(null, new[] { layer }))
			{
				var bitmap = renderer.RenderToBitmap();
				Assert.Equal(total.Size, bitmap.Size);
				return (x, y) => bitmap.GetPixel(x - total.X, y - total.Y);
			}
		}

		[Fact]
		public void Blur_SoftensEdges_GrowsByRadius()
		{
			Rectangle bounds;
			var pixel = Render(Square(new BlurImageEffect { Blur = 4 }), out bounds);
			Assert.Equal(new Rectangle(-4, -4, 48, 48), bounds);
			Assert.InRange(pixel(10, 20).A, 1, 254);
			Assert.InRange(pixel(7, 20).A, 1, 254);
			Assert.Equal(Color.Red.ToArgb(), pixel(20, 20).ToArgb());
		}

		[Fact]
		public void Mirror_FadingReflectionBelow_GrowsDown()
		{
			Rectangle bounds;
			var pixel = Render(Square(new MirrorImageEffect { Size = 50 }), out bounds);
			Assert.Equal(new Rectangle(0, 0, 40, 60), bounds);
			Assert.Equal(0, pixel(20, 45).A);
			Assert.Equal(255, pixel(20, 52).R);
			Assert.InRange(pixel(20, 52).A, 30, 70);
			Assert.True(pixel(20, 50).A > pixel(20, 58).A);
		}

		[Fact]
		public void Randomize_AddsNoiseToVisiblePixelsOnly()
		{
			Rectangle bounds;
			var pixel = Render(Square(new RandomizeImageEffect { Noise = 50 }), out bounds);
			var square = Enumerable.Range(10, 20).SelectMany(x => Enumerable.Range(10, 20).Select(y => pixel(x, y))).ToList();
			Assert.True(square.Count(c => c.G > 0 || c.B > 0) > 100);
			Assert.All(square, c => Assert.Equal(255, c.A));
			Assert.Equal(0, pixel(5, 5).A);
		}

		[Fact]
		public void Bevel_InShadesTheEdgeFromTheLight_OutPaintsARimOutside()
		{
			Rectangle bounds;
			// Lit from the right (0 degrees): the left edge darkens, the right edge lightens.
			var pixel = Render(Square(new BevelImageEffect { Width = 4, Blur = 0, Mode = BevelMode.In }), out bounds);
			Assert.Equal(new Rectangle(0, 0, 40, 40), bounds);
			Assert.True(pixel(11, 20).R < 200);
			Assert.True(pixel(28, 20).G > 100);
			Assert.Equal(Color.Red.ToArgb(), pixel(20, 20).ToArgb());

			pixel = Render(Square(new BevelImageEffect { Width = 4, Blur = 1, Mode = BevelMode.Out }), out bounds);
			Assert.Equal(new Rectangle(-5, -5, 50, 50), bounds);
			Assert.True(pixel(8, 20).A > 0);
			Assert.Equal(Color.Red.ToArgb(), pixel(20, 20).ToArgb());
		}

		[Fact]
		public void Glass_GlossOnTheUpperHalf()
		{
			Rectangle bounds;
			var pixel = Render(Square(new GlassImageEffect()), out bounds);
			Assert.True(pixel(20, 11).G > 40);
			Assert.True(pixel(20, 28).G < 20);
			Assert.Equal(0, pixel(5, 5).A);
		}

		[Fact]
		public void Glow_OutHaloGrowsBounds_InTintsInside()
		{
			Rectangle bounds;
			var pixel = Render(Square(new GlowImageEffect { Width = 6, Mode = GlowMode.Out }), out bounds);
			Assert.Equal(new Rectangle(-6, -6, 52, 52), bounds);
			Assert.True(pixel(8, 20).A > pixel(13 - 9, 20).A && pixel(8, 20).G > 200);
			Assert.Equal(Color.Red.ToArgb(), pixel(20, 20).ToArgb());

			pixel = Render(Square(new GlowImageEffect { Width = 6, Mode = GlowMode.In }), out bounds);
			Assert.Equal(new Rectangle(0, 0, 40, 40), bounds);
			Assert.True(pixel(11, 20).G > 100);
			Assert.Equal(0, pixel(8, 20).A);
		}

		[Fact]
		public void DropShadow_OutFallsBehindTowardsTheAngle_InDarkensTheFacingEdge()
		{
			Rectangle bounds;
			var pixel = Render(Square(new DropShadowImageEffect()), out bounds);
			Assert.Equal(Rectangle.FromLTRB(-1, -1, 49, 49), bounds);
			Assert.True(pixel(32, 32).A > 0 && pixel(32, 32).R < 50);
			Assert.Equal(0, pixel(7, 7).A);
			Assert.Equal(Color.Red.ToArgb(), pixel(20, 20).ToArgb());

			pixel = Render(Square(new DropShadowImageEffect { Mode = ShadowMode.In }), out bounds);
			Assert.Equal(new Rectangle(0, 0, 40, 40), bounds);
			Assert.True(pixel(11, 11).R < 220);
			Assert.Equal(Color.Red.ToArgb(), pixel(28, 28).ToArgb());
		}

		[Fact]
		public void Effects_ChangeNothing_WhenHiddenDisabledOrInsideIgnoreRectangle()
		{
			Rectangle bounds;
			var plain = Render(Square(), out bounds);
			var hidden = Render(Square(new BlurImageEffect { IsVisible = false }), out bounds);
			var layer = Square(new BlurImageEffect());
			layer.DisableImageFX = true;
			var disabled = Render(layer, out bounds);
			Assert.Equal(new Rectangle(0, 0, 40, 40), bounds);
			for (int x = 0; x < 40; x += 3)
				for (int y = 0; y < 40; y += 3)
				{
					Assert.Equal(plain(x, y), hidden(x, y));
					Assert.Equal(plain(x, y), disabled(x, y));
				}

			var ignoring = Render(Square(new BlurImageEffect { IgnoreRectangle = new RectangleF(10, 10, 10, 10) }), out bounds);
			Assert.Equal(plain(10, 10), ignoring(10, 10));
			Assert.Equal(plain(19, 19), ignoring(19, 19));
			Assert.NotEqual(plain(10, 25), ignoring(10, 25));
		}
	}
}
