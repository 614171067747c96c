using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace GalriTia.GrfX.ImageFX
{
    /// <summary>
    /// A layer's pixels (32-bit ARGB) while the engine works on them. Origin is where the layer's
    /// own (0,0) lies, which moves when an effect grows the surface or a trim crops it.
    /// </summary>
    internal sealed class EffectSurface
    {
        internal int Width;
        internal int Height;
        internal int[] Pixels;
        internal Point Origin;

        internal EffectSurface(int width, int height)
        {
            Width = width;
            Height = height;
            Pixels = new int[width * height];
        }

        internal EffectSurface(Bitmap bitmap) : this(bitmap.Width, bitmap.Height)
        {
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                for (int y = 0; y < Height; y++)
                    Marshal.Copy(data.Scan0 + y * data.Stride, Pixels, y * Width, Width);
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }

        internal Size Size
        {
            get { return new Size(Width, Height); }
        }

        internal Bitmap ToBitmap()
        {
            Bitmap bitmap = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1), PixelFormat.Format32bppArgb);
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            try
            {
                for (int y = 0; y < Height; y++)
                    Marshal.Copy(Pixels, y * Width, data.Scan0 + y * data.Stride, Width);
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
            return bitmap;
        }

        /// <summary>
        /// Makes the surface cover area (in the current surface's coordinates); pixels outside the old
        /// surface are transparent. Returns where the old surface now lies.
        /// </summary>
        internal Rectangle Resize(Rectangle area)
        {
            Rectangle previous = new Rectangle(-area.X, -area.Y, Width, Height);
            int[] pixels = new int[area.Width * area.Height];
            for (int y = Math.Max(area.Top, 0); y < Math.Min(area.Bottom, Height); y++)
                for (int x = Math.Max(area.Left, 0); x < Math.Min(area.Right, Width); x++)
                    pixels[(y - area.Y) * area.Width + x - area.X] = Pixels[y * Width + x];
            Pixels = pixels;
            Width = area.Width;
            Height = area.Height;
            Origin = new Point(Origin.X - area.X, Origin.Y - area.Y);
            return previous;
        }

        /// <summary>
        /// The smallest rectangle holding every pixel that is not fully transparent; empty if none is.
        /// </summary>
        internal Rectangle GetOpaqueBounds()
        {
            int left = Width, top = Height, right = -1, bottom = -1;
            for (int y = 0; y < Height; y++)
                for (int x = 0; x < Width; x++)
                    if ((Pixels[y * Width + x] >> 24 & 255) != 0)
                    {
                        left = Math.Min(left, x);
                        right = Math.Max(right, x);
                        top = Math.Min(top, y);
                        bottom = Math.Max(bottom, y);
                    }
            return right < 0 ? Rectangle.Empty : Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
        }
    }
}
