using System.Drawing;
using GalriTia.GrfX;
using GalriTia.GrfX.ImageFX;
using Xunit;

namespace GalriTia.Tests.GrfX
{
	/// <summary>
	/// Stroke and Overlay hold an XBrush, which needs WPF: their filters are driven through the
	/// parameter blocks and engine brushes their OnUpdateNativeImageEffect fills.
	/// </summary>
	public unsafe class BrushEffectTests
	{
		private static EffectSurface Square()
		{
			using (var bitmap = new TestLayer(new RectangleF(0, 0, 40, 40), Color.Red) { Margin = 10 }.Render())
				return new EffectSurface(bitmap);
		}

		private static EffectSurface Stroke(StrokeMode mode)
		{
			var surface = Square();
			var block = (NativeStrokeImageEffect*)ImageEffectFilters.Allocate<NativeStrokeImageEffect>();
			block->strokeWidth = 3;
			block->strokeMode = (int)mode;
			block->brush.pCoreBrush = NativeBrushInterop.CreateBrush(new SolidBrush(Color.Blue), new SizeF(40, 40));
			ImageEffectFilters.Stroke(block, surface);
			NativeBrushInterop.ReleaseBrush(block->brush.pCoreBrush);
			NativeBrushInterop.DeleteBrush(block->brush.pCoreBrush);
			System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)block);
			return surface;
		}

		private static Color At(EffectSurface surface, int x, int y)
		{
			return Color.FromArgb(surface.Pixels[y * surface.Width + x]);
		}

		[Fact]
		public void Stroke_OutlinesOutsideOrInsideTheEdge()
		{
			var outside = Stroke(StrokeMode.Out);
			Assert.Equal(Color.Blue.ToArgb(), At(outside, 8, 20).ToArgb());
			Assert.Equal(0, At(outside, 5, 20).A);
			Assert.Equal(Color.Red.ToArgb(), At(outside, 11, 20).ToArgb());

			var inside = Stroke(StrokeMode.In);
			Assert.Equal(Color.Blue.ToArgb(), At(inside, 11, 20).ToArgb());
			Assert.Equal(0, At(inside, 8, 20).A);
			Assert.Equal(Color.Red.ToArgb(), At(inside, 20, 20).ToArgb());
		}

		[Fact]
		public void Overlay_FillsVisiblePixelsWithTheBrush()
		{
			var surface = Square();
			var block = (NativeOverlayImageEffect*)ImageEffectFilters.Allocate<NativeOverlayImageEffect>();
			block->brush.pCoreBrush = NativeBrushInterop.CreateBrush(new SolidBrush(Color.Gold), new SizeF(40, 40));
			ImageEffectFilters.Overlay(block, surface);
			Assert.Equal(Color.Gold.ToArgb(), At(surface, 20, 20).ToArgb());
			Assert.Equal(0, At(surface, 5, 5).A);
		}
	}
}
