using System;
using System.Collections.ObjectModel;
using System.Drawing;
using GalriTia.Common.Base;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.ImageFX;
using GalriTia.GrfX.Interfaces;

namespace GalriTia.Tests.GrfX
{
	/// <summary>
	/// A layer that renders a square of one colour, inset by Margin, or throws Exception.
	/// </summary>
	internal class TestLayer : PropertyObject, IRenderable
	{
		public TestLayer(RectangleF rectangle, Color color)
		{
			Rectangle = rectangle;
			Color = color;
			Transparency = 255;
			IsVisible = true;
			ImageFX = new ObservableCollection<ImageEffectBase>();
		}

		public Color Color { get; set; }
		public int Margin { get; set; }
		public RenderableException Exception { get; set; }

		public Guid RenderableId { get; } = Guid.NewGuid();
		public bool IsVisible { get; set; }
		public bool IsSelected { get { return false; } }
		public RectangleF Rectangle { get; set; }
		public int Angle { get; set; }
		public int Transparency { get; set; }
		public ObservableCollection<ImageEffectBase> ImageFX { get; private set; }
		public bool DisableReRender { get { return false; } }
		public IRenderContext RenderContext { get; set; }
		public bool DisableImageFX { get; set; }
		public IPlugIn PlugIn { get { return null; } }
		public IRenderableGroup RenderableGroup { get { return null; } }
		public bool TrimTransparentPixels { get; set; }

		public Bitmap Render()
		{
			if (Exception != null)
				throw Exception;
			var bitmap = new Bitmap((int)Rectangle.Width, (int)Rectangle.Height);
			using (var graphics = Graphics.FromImage(bitmap))
			using (var brush = new SolidBrush(Color))
				graphics.FillRectangle(brush, Margin, Margin, bitmap.Width - 2 * Margin, bitmap.Height - 2 * Margin);
			return bitmap;
		}

		public void Invalidate()
		{
		}
	}
}
