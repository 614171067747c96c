using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using GalriTia.GrfX;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.ImageFX;
using GalriTia.GrfX.Interfaces;
using Xunit;

namespace GalriTia.Tests.Framework
{
	/// <summary>
	/// The rules of Layer that hold without a profile: size modes, auto size, placeholders, rendering.
	/// </summary>
	public class LayerTests
	{
		public class BoxLayer : Layer
		{
			public SizeF? ContentSize { get; set; }
			public bool Fail { get; set; }

			[EnablesAutoSize]
			public string Content
			{
				get { return GetProperty<string>("Content"); }
				set { SetProperty(value, "Content"); }
			}

			public BoxLayer()
			{
				InitializeProperty(() => Content);
			}

			protected override SizeF? OnGetAutoSize()
			{
				return ContentSize;
			}

			protected override void OnRender(Graphics graphics)
			{
				if (Fail)
					throw new InvalidOperationException("broken");
				graphics.Clear(Color.Red);
			}
		}

		[PlaceholderDefinition("Top", 10, 10, typeof(BoxLayer))]
		[XmlType("BandLayer")]
		public class BandLayer : BoxLayer
		{
			protected override void OnUpdatePlaceholder(Placeholder placeholder)
			{
				placeholder.Rectangle = new RectangleF(0f, 0f, Rectangle.Width, 30f);
			}
		}

		private class Context : IRenderContext
		{
			public SizeF RenderSize { get { return new SizeF(400f, 300f); } }
		}

		[Fact]
		public void SizeModes_PercentOfTheRenderContext_BothWays()
		{
			var layer = new BoxLayer { RenderContext = new Context(), WidthSizeMode = LayerSizeMode.Percent };
			layer.StoredRectangle = new RectangleF(10f, 20f, 50f, 40f);

			Assert.Equal(new RectangleF(10f, 20f, 200f, 40f), layer.Rectangle);

			layer.Rectangle = new RectangleF(10f, 20f, 100f, 40f);
			Assert.Equal(new RectangleF(10f, 20f, 25f, 40f), layer.StoredRectangle);
		}

		[Fact]
		public void AutoSize_TakesTheContentSize_OnWithItsProperties_OffWithASizeByHand()
		{
			var layer = new BoxLayer { ContentSize = new SizeF(30f, 12f) };
			layer.StoredRectangle = new RectangleF(5f, 5f, 100f, 100f);
			Assert.Equal(new SizeF(100f, 100f), layer.Size);

			layer.Content = "text";

			Assert.True(layer.AutoSize);
			Assert.Equal(new RectangleF(5f, 5f, 30f, 12f), layer.Rectangle);

			layer.Size = new SizeF(60f, 20f);

			Assert.False(layer.AutoSize);
			Assert.Equal(new RectangleF(5f, 5f, 60f, 20f), layer.Rectangle);
		}

		[Fact]
		public void Placeholders_FromTheDefinitions_ContentFillsThePlaceholder()
		{
			var band = new BandLayer();
			band.StoredRectangle = new RectangleF(100f, 50f, 200f, 80f);
			var placeholder = band.Placeholders.Single();
			var content = new BoxLayer { Name = "Content" };

			placeholder.ContentLayer = content;

			Assert.Equal("Top", placeholder.Id);
			Assert.True(placeholder.SupportsContentType(typeof(BoxLayer)));
			Assert.True(content.IsInPlaceholder);
			Assert.False(content.AllowTransformation);
			// The band's top 30 pixels, less the placeholder's margin of 5.
			Assert.Equal(new RectangleF(105f, 55f, 190f, 20f), content.Rectangle);
		}

		[Fact]
		public void Placeholders_AfterLoad_OnePerDefinition_WithItsContent()
		{
			var band = new BandLayer();
			band.Placeholders.Single().ContentLayer = new BoxLayer { Name = "Inner" };
			var serializer = new XmlSerializer(typeof(BandLayer), new[] { typeof(BoxLayer) });
			var xml = new StringWriter();
			serializer.Serialize(xml, band);

			var loaded = (BandLayer)serializer.Deserialize(new StringReader(xml.ToString()));
			loaded.UpdatePlaceholdersAfterLoad();

			var placeholder = loaded.Placeholders.Single();
			Assert.Equal("Inner", placeholder.ContentLayer.Name);
			Assert.True(placeholder.SupportsContentType(typeof(BoxLayer)));
		}

		[Fact]
		public void Clone_HasItsOwnCopiesOfTheEffectsAndPlaceholders()
		{
			var band = new BandLayer();
			band.ImageFX.Add(new BlurImageEffect { Blur = 4 });

			var clone = (BandLayer)band.Clone();

			var effect = Assert.IsType<BlurImageEffect>(Assert.Single(clone.ImageFX));
			Assert.Equal(4, effect.Blur);
			Assert.NotSame(band.ImageFX[0], effect);
			Assert.Equal("Top", Assert.Single(clone.Placeholders).Id);
		}

		[Fact]
		public void Render_DrawsAtTheActualSize_AndReportsAFailureAsRenderableException()
		{
			var layer = new BoxLayer();
			layer.StoredRectangle = new RectangleF(0f, 0f, 20.5f, 10f);

			using (var bitmap = layer.Render())
			{
				Assert.Equal(new Size(21, 10), bitmap.Size);
				Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(5, 5).ToArgb());
			}

			layer.Fail = true;
			var exception = Assert.Throws<RenderableException>(() => layer.Render());
			Assert.IsType<InvalidOperationException>(exception.InnerException);
		}
	}
}
