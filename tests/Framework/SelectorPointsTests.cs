using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.Framework.Composition.Interfaces;
using GalriTia.GrfX.Interfaces;
using Xunit;

namespace GalriTia.Tests.Framework
{
	public class SelectorPointsTests
	{
		/// <summary>
		/// A bare box with an angle, the geometry the editor's handles work on.
		/// </summary>
		private class Box : IProfileEditorCompositionObject
		{
			public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
			public string Name { get; set; }
			public Profile Profile { get { return null; } }
			public bool IsSelected { get; set; }
			public int Angle { get; set; }
			public RectangleF Rectangle { get; set; }
			public float Width { get; set; }
			public float Height { get; set; }
			public PointF Center { get { return new PointF(Rectangle.X + Rectangle.Width / 2, Rectangle.Y + Rectangle.Height / 2); } }
			public IProfileEditorCompositionObjectInfo Info { get { return null; } }
			public IRenderContext RenderContext { get { return null; } }
			public bool AllowTransformation { get { return true; } }
			public void Invalidate() { }
		}

		[Theory]
		[InlineData(0)]
		[InlineData(30)]
		public void SetSelectorPoints_TakesBackTheBoxOfGetSelectorPoints(int angle)
		{
			var box = new Box { Rectangle = new RectangleF(10, 20, 100, 50), Angle = angle };

			box.SetSelectorPoints(box.GetSelectorPoints());

			AssertClose(new RectangleF(10, 20, 100, 50), box.Rectangle);
		}

		[Fact]
		public void SetSelectorPoints_ResizesToTheDraggedHandles()
		{
			var box = new Box { Rectangle = new RectangleF(10, 20, 100, 50) };
			var grown = new Box { Rectangle = new RectangleF(10, 20, 200, 80) };

			box.SetSelectorPoints(grown.GetSelectorPoints());

			AssertClose(new RectangleF(10, 20, 200, 80), box.Rectangle);
		}

		private static void AssertClose(RectangleF expected, RectangleF actual)
		{
			Assert.True(new[] { expected.X - actual.X, expected.Y - actual.Y, expected.Width - actual.Width, expected.Height - actual.Height }.All(d => Math.Abs(d) < 0.01f),
				string.Format("expected {0}, got {1}", expected, actual));
		}
	}
}
