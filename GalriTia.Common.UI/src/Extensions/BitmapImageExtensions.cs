using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace GalriTia.Common.Extensions
{
    /// <summary>
    /// Turns GDI+ images into WPF ones. Kept apart from the WPF-free bitmap extensions of
    /// GalriTia.Common.
    /// </summary>
    public static class BitmapImageExtensions
    {
        /// <summary>
        /// Encodes the image as PNG (keeping transparency) and decodes it into a frozen
        /// BitmapImage, which can be handed from a worker thread to the UI thread.
        /// </summary>
        public static BitmapImage ToBitmapImage(this System.Drawing.Image image)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                stream.Position = 0;

                var bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = stream;
                bitmapImage.EndInit();
                bitmapImage.Freeze();
                return bitmapImage;
            }
        }
    }
}
