/*
 * Draws WPF content into a GDI+ Graphics for a layer. A subclass builds the element, which is laid
 * out to the layer's size and rasterized at the target surface's DPI. The result goes through an
 * in-memory PNG so that System.Drawing can load it, and is then drawn at the origin.
 */
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GalriTia.GrfX.Framework.Helpers.Extensions;
using Image = System.Drawing.Image;
using Size = System.Windows.Size;

namespace GalriTia.GrfX.Framework.Composition
{
    public abstract class WpfLayer : Layer
    {
        public abstract FrameworkElement DrawFrameworkElement();

        protected override void OnRender(Graphics graphics)
        {
            var frameworkElement = DrawFrameworkElement();
            // Arrange at the origin with the layer's size gives the element the ActualWidth and
            // ActualHeight that size the bitmap below.
            frameworkElement.Arrange(new Rect(new Size(ActualWidth, ActualHeight)));

            // The casts truncate fractional sizes, so a 100.7-wide element renders into a
            // 100-pixel bitmap.
            var bitmap = new RenderTargetBitmap((int)frameworkElement.ActualWidth, (int)frameworkElement.ActualHeight, graphics.DpiX, graphics.DpiY, PixelFormats.Pbgra32);
            bitmap.Render(frameworkElement);

            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));

            // PNG encoding is the bridge from the WPF bitmap to a System.Drawing Image; the stream
            // is rewound before loading.
            using (var memoryStream = new MemoryStream())
            {
                encoder.Save(memoryStream);
                memoryStream.Position = 0;
                using (var image = Image.FromStream(memoryStream))
                {
                    // The destination rectangle is rounded up to whole pixels, while the source
                    // rectangle uses the unrounded layer size and the layer's ImageAttributes.
                    graphics.DrawImage(image, new Rectangle(0, 0, ActualWidth.CastToIntAndCeil(), ActualHeight.CastToIntAndCeil()), 0, 0, ActualWidth, ActualHeight, GraphicsUnit.Pixel, this.ImageAttributes);
                }
            }
        }
    }
}
