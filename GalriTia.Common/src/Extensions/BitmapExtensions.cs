using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace GalriTia.Common.Extensions
{
    public static class BitmapExtensions
    {
        /// <summary>
        /// Returns a new bitmap scaled into width x height as the mode says (see
        /// <see cref="BitmapResizeMode"/>); the source is left as it is and its resolution is kept.
        /// </summary>
        public static Bitmap Resize(this Bitmap bitmap, float width, float height, BitmapResizeMode mode, InterpolationMode interpolationMode)
        {
            var targetSize = new SizeF(width, height);
            var drawSize = targetSize;

            switch (mode)
            {
                case BitmapResizeMode.None:
                    targetSize = drawSize = bitmap.Size;
                    break;
                case BitmapResizeMode.KeepRatio:
                case BitmapResizeMode.Fit:
                case BitmapResizeMode.DrawToFit:
                    targetSize = drawSize = new SizeF(bitmap.Size).CalculateSizeWithRatio(targetSize, false);
                    break;
                case BitmapResizeMode.Cut:
                    drawSize = new SizeF(bitmap.Size).CalculateSizeWithRatio(targetSize, true);
                    break;
            }

            var result = new Bitmap((int)Math.Round(targetSize.Width), (int)Math.Round(targetSize.Height), PixelFormat.Format32bppArgb);
            result.SetResolution(bitmap.HorizontalResolution, bitmap.VerticalResolution);

            using (var graphics = Graphics.FromImage(result))
            using (var attributes = new ImageAttributes())
            {
                graphics.InterpolationMode = interpolationMode;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                // Mirrored edge pixels keep the interpolation from blending transparency into the
                // border.
                attributes.SetWrapMode(WrapMode.TileFlipXY);

                // Cut centres the covering size, so the overhang is cropped evenly on both sides.
                var x = (result.Width - drawSize.Width) / 2f;
                var y = (result.Height - drawSize.Height) / 2f;
                graphics.DrawImage(bitmap, new[] { new PointF(x, y), new PointF(x + drawSize.Width, y), new PointF(x, y + drawSize.Height) },
                    new RectangleF(0, 0, bitmap.Width, bitmap.Height), GraphicsUnit.Pixel, attributes);
            }
            return result;
        }

        /// <summary>
        /// Returns a new bitmap with the source rotated by angle degrees (clockwise) about its
        /// centre; the bitmap grows to the bounds of the rotated image.
        /// </summary>
        public static Bitmap Rotate(this Bitmap bitmap, float angle, InterpolationMode interpolationMode)
        {
            var radians = angle * Math.PI / 180;
            var cos = Math.Abs(Math.Cos(radians));
            var sin = Math.Abs(Math.Sin(radians));
            var width = (int)Math.Ceiling(Math.Round(bitmap.Width * cos + bitmap.Height * sin, 3));
            var height = (int)Math.Ceiling(Math.Round(bitmap.Width * sin + bitmap.Height * cos, 3));

            var result = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            result.SetResolution(bitmap.HorizontalResolution, bitmap.VerticalResolution);

            using (var graphics = Graphics.FromImage(result))
            {
                graphics.InterpolationMode = interpolationMode;
                graphics.TranslateTransform(width / 2f, height / 2f);
                graphics.RotateTransform(angle);
                graphics.TranslateTransform(-bitmap.Width / 2f, -bitmap.Height / 2f);
                graphics.DrawImage(bitmap, 0, 0, bitmap.Width, bitmap.Height);
            }
            return result;
        }

        /// <summary>
        /// The image as PNG bytes; null for no image.
        /// </summary>
        public static byte[] ToBytes(this Image image)
        {
            if (image == null)
                return null;

            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Reads an image from the bytes of an image file. The stream stays open, since GDI+ reads
        /// from it for the life of the image.
        /// </summary>
        public static Image ToImage(this byte[] bytes)
        {
            return Image.FromStream(new MemoryStream(bytes));
        }
    }
}
