using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace GalriTia.GrfX.ImageFX
{
    /// <summary>
    /// The engine side of the image effects: each filter reads the parameter block its effect
    /// filled in OnUpdateNativeImageEffect and works on the layer's pixels.
    /// </summary>
    internal static unsafe class ImageEffectFilters
    {
        // Seeded from the clock, so Randomize differs on every render.
        private static readonly Random _random = new Random();

        #region Blocks

        /// <summary>
        /// A zero-filled block for an effect's OnCreateNativeImageEffect; the engine frees it.
        /// </summary>
        internal static IntPtr Allocate<T>() where T : unmanaged
        {
            IntPtr block = Marshal.AllocHGlobal(sizeof(T));
            *(T*)block = default(T);
            return block;
        }

        /// <summary>
        /// The area the effect's result covers, in the coordinates of a surface of the given size.
        /// </summary>
        internal static Rectangle GetBounds(ImageEffectBase effect, Size size)
        {
            IntPtr block = effect.CreateNativeImageEffect();
            try
            {
                return GetBounds(effect, block, size);
            }
            finally
            {
                Marshal.FreeHGlobal(block);
            }
        }

        private static Rectangle GetBounds(ImageEffectBase effect, IntPtr block, Size size)
        {
            if (effect is BlurImageEffect)
                return Grow(size, ((NativeBlurImageEffect*)block)->blur);
            if (effect is MirrorImageEffect)
                return new Rectangle(Point.Empty, new Size(size.Width, size.Height + GetMirrorHeight((NativeMirrorImageEffect*)block, size.Height)));
            if (effect is BevelImageEffect)
                return GetBevelBounds((NativeBevelImageEffect*)block, size);
            if (effect is StrokeImageEffect)
                return GetStrokeBounds((NativeStrokeImageEffect*)block, size);
            if (effect is GlowImageEffect)
                return GetGlowBounds((NativeGlowImageEffect*)block, size);
            if (effect is DropShadowImageEffect)
                return GetDropShadowBounds((NativeDropShadowImageEffect*)block, size);
            // Glass, Randomize and Overlay stay inside the layer.
            return new Rectangle(Point.Empty, size);
        }

        /// <summary>
        /// Runs the effect on the surface, growing it by the effect's bounds. Pixels inside the
        /// effect's IgnoreRectangle (layer coordinates) keep their values.
        /// </summary>
        internal static void Apply(ImageEffectBase effect, EffectSurface surface)
        {
            IntPtr block = effect.CreateNativeImageEffect();
            try
            {
                Rectangle layer = surface.Resize(GetBounds(effect, block, surface.Size));
                Rectangle ignore = Rectangle.Round(effect.IgnoreRectangle);
                ignore.Offset(surface.Origin);
                ignore.Intersect(new Rectangle(Point.Empty, surface.Size));
                int[] before = ignore.Width <= 0 || ignore.Height <= 0 ? null : (int[])surface.Pixels.Clone();

                if (effect is BlurImageEffect)
                    Blur((NativeBlurImageEffect*)block, surface);
                else if (effect is MirrorImageEffect)
                    Mirror((NativeMirrorImageEffect*)block, surface, layer);
                else if (effect is RandomizeImageEffect)
                    Randomize((NativeRandomizeImageEffect*)block, surface);
                else if (effect is BevelImageEffect)
                    Bevel((NativeBevelImageEffect*)block, surface);
                else if (effect is GlassImageEffect)
                    Glass((NativeBevelImageEffect*)block, surface);
                else if (effect is StrokeImageEffect)
                    Stroke((NativeStrokeImageEffect*)block, surface);
                else if (effect is OverlayImageEffect)
                    Overlay((NativeOverlayImageEffect*)block, surface);
                else if (effect is GlowImageEffect)
                    Glow((NativeGlowImageEffect*)block, surface);
                else if (effect is DropShadowImageEffect)
                    DropShadow((NativeDropShadowImageEffect*)block, surface);

                if (before != null)
                    for (int y = ignore.Top; y < ignore.Bottom; y++)
                        Array.Copy(before, y * surface.Width + ignore.Left, surface.Pixels, y * surface.Width + ignore.Left, ignore.Width);
            }
            finally
            {
                Marshal.FreeHGlobal(block);
            }
        }

        #endregion

        #region Filters

        internal static void Blur(NativeBlurImageEffect* effect, EffectSurface surface)
        {
            // Blurred premultiplied, so transparent pixels do not darken the edges.
            int[] pixels = surface.Pixels;
            float[][] channels = { new float[pixels.Length], new float[pixels.Length], new float[pixels.Length], new float[pixels.Length] };
            for (int i = 0; i < pixels.Length; i++)
            {
                float alpha = (pixels[i] >> 24 & 255) / 255f;
                channels[0][i] = alpha;
                for (int c = 1; c < 4; c++)
                    channels[c][i] = (pixels[i] >> (24 - 8 * c) & 255) * alpha;
            }
            foreach (float[] channel in channels)
                BoxBlur(channel, surface.Width, surface.Height, effect->blur);
            for (int i = 0; i < pixels.Length; i++)
            {
                float alpha = channels[0][i];
                pixels[i] = alpha <= 0f ? 0 : Argb(alpha, channels[1][i] / alpha, channels[2][i] / alpha, channels[3][i] / alpha);
            }
        }

        private static int GetMirrorHeight(NativeMirrorImageEffect* effect, int height)
        {
            // Size is the reflection's height in percent of the layer's height.
            return Math.Max(0, Math.Min(height, height * effect->size / 100));
        }

        /// <summary>
        /// A flipped copy of the layer, fading out from half opacity, under its bottom edge.
        /// </summary>
        internal static void Mirror(NativeMirrorImageEffect* effect, EffectSurface surface, Rectangle layer)
        {
            int mirrorHeight = GetMirrorHeight(effect, layer.Height);
            for (int y = 0; y < mirrorHeight; y++)
            {
                float fade = 0.5f * (1f - (y + 0.5f) / mirrorHeight);
                for (int x = layer.Left; x < layer.Right; x++)
                {
                    int pixel = surface.Pixels[(layer.Bottom - 1 - y) * surface.Width + x];
                    surface.Pixels[(layer.Bottom + y) * surface.Width + x] = Argb((pixel >> 24 & 255) / 255f * fade, pixel >> 16 & 255, pixel >> 8 & 255, pixel & 255);
                }
            }
        }

        /// <summary>
        /// Noise on the colour of every visible pixel, of up to Noise percent of the full range.
        /// </summary>
        internal static void Randomize(NativeRandomizeImageEffect* effect, EffectSurface surface)
        {
            int range = effect->noise * 255 / 100;
            lock (_random)
            {
                for (int i = 0; i < surface.Pixels.Length; i++)
                {
                    int pixel = surface.Pixels[i];
                    if ((pixel >> 24 & 255) == 0)
                        continue;
                    surface.Pixels[i] = Argb((pixel >> 24 & 255) / 255f,
                        (pixel >> 16 & 255) + _random.Next(-range, range + 1),
                        (pixel >> 8 & 255) + _random.Next(-range, range + 1),
                        (pixel & 255) + _random.Next(-range, range + 1));
                }
            }
        }

        private static Rectangle GetBevelBounds(NativeBevelImageEffect* effect, Size size)
        {
            return Grow(size, effect->mode == (int)BevelMode.Out ? effect->width + effect->blur : 0);
        }

        /// <summary>
        /// Light and shade along the edge, Width pixels wide, lit from Angle degrees (0 = from the
        /// right, 90 = from the top) and softened by Blur. In shades the shape's own edge; Out paints
        /// a raised rim around it.
        /// </summary>
        internal static void Bevel(NativeBevelImageEffect* effect, EffectSurface surface)
        {
            int width = surface.Width, height = surface.Height, size = Math.Max(effect->width, 1);
            bool outside = effect->mode == (int)BevelMode.Out;
            float[] alpha = GetAlpha(surface);
            float[] distance = GetDistance(alpha, width, height, !outside);
            float[] relief = new float[alpha.Length];
            for (int i = 0; i < relief.Length; i++)
                relief[i] = outside ? (alpha[i] >= 0.5f ? 1f : Math.Max(0f, 1f - distance[i] / size)) : Math.Min(distance[i], size) / size;
            BoxBlur(relief, width, height, effect->blur);

            double angle = effect->angle * Math.PI / 180d;
            float lightX = (float)Math.Cos(angle), lightY = -(float)Math.Sin(angle);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int i = y * width + x;
                    if (outside ? alpha[i] >= 0.5f : alpha[i] <= 0f)
                        continue;
                    float slopeX = relief[y * width + Math.Min(x + 1, width - 1)] - relief[y * width + Math.Max(x - 1, 0)];
                    float slopeY = relief[Math.Min(y + 1, height - 1) * width + x] - relief[Math.Max(y - 1, 0) * width + x];
                    float light = Math.Max(-1f, Math.Min(1f, -(slopeX * lightX + slopeY * lightY) * size / 2f));
                    int color = light > 0 ? Color.White.ToArgb() : Color.Black.ToArgb();
                    if (outside)
                        Composite(surface.Pixels, i, color, Math.Abs(light), false);
                    else
                        Tint(surface.Pixels, i, color, Math.Abs(light) * 0.75f);
                }
        }

        /// <summary>
        /// An inner bevel with a glossy highlight fading down over the upper half of the layer.
        /// </summary>
        internal static void Glass(NativeBevelImageEffect* effect, EffectSurface surface)
        {
            Bevel(effect, surface);
            float half = Math.Max(surface.Height / 2f, 1f);
            for (int y = 0; y < surface.Height / 2; y++)
                for (int x = 0; x < surface.Width; x++)
                    Tint(surface.Pixels, y * surface.Width + x, Color.White.ToArgb(), 0.6f * (1f - y / half));
        }

        private static Rectangle GetStrokeBounds(NativeStrokeImageEffect* effect, Size size)
        {
            return Grow(size, effect->strokeMode == (int)StrokeMode.Out ? effect->strokeWidth + effect->blur : 0);
        }

        /// <summary>
        /// An outline Width pixels wide along the edge, painted with the brush and softened by Blur;
        /// Out lies around the shape, In inside its edge.
        /// </summary>
        internal static void Stroke(NativeStrokeImageEffect* effect, EffectSurface surface)
        {
            bool outside = effect->strokeMode == (int)StrokeMode.Out;
            float[] alpha = GetAlpha(surface);
            float[] distance = GetDistance(alpha, surface.Width, surface.Height, !outside);
            float[] coverage = new float[alpha.Length];
            for (int i = 0; i < coverage.Length; i++)
                coverage[i] = alpha[i] >= 0.5f ? (outside ? 1f : Clamp(effect->strokeWidth + 0.5f - distance[i])) : (outside ? Clamp(effect->strokeWidth + 0.5f - distance[i]) : 0f);
            BoxBlur(coverage, surface.Width, surface.Height, effect->blur);
            int[] brush = GetBrushPixels(effect->brush.pCoreBrush, surface);
            for (int i = 0; i < coverage.Length; i++)
                if (outside)
                    Composite(surface.Pixels, i, brush[i], coverage[i], true);
                else
                    Tint(surface.Pixels, i, brush[i], coverage[i]);
        }

        /// <summary>
        /// Fills the layer's visible pixels with the brush and keeps their alpha.
        /// </summary>
        internal static void Overlay(NativeOverlayImageEffect* effect, EffectSurface surface)
        {
            int[] brush = GetBrushPixels(effect->brush.pCoreBrush, surface);
            for (int i = 0; i < brush.Length; i++)
            {
                int pixel = surface.Pixels[i];
                if ((pixel >> 24 & 255) != 0)
                    surface.Pixels[i] = Argb((pixel >> 24 & 255) / 255f * (brush[i] >> 24 & 255) / 255f, brush[i] >> 16 & 255, brush[i] >> 8 & 255, brush[i] & 255);
            }
        }

        private static Rectangle GetGlowBounds(NativeGlowImageEffect* effect, Size size)
        {
            return Grow(size, effect->mode == (int)GlowMode.Out ? effect->width : 0);
        }

        /// <summary>
        /// A halo in the glow colour that fades over Width pixels from the edge, outwards (Out) or
        /// inwards (In).
        /// </summary>
        internal static void Glow(NativeGlowImageEffect* effect, EffectSurface surface)
        {
            bool outside = effect->mode == (int)GlowMode.Out;
            float[] alpha = GetAlpha(surface);
            float[] distance = GetDistance(alpha, surface.Width, surface.Height, !outside);
            for (int i = 0; i < alpha.Length; i++)
            {
                float strength = Clamp(1f - distance[i] / (effect->width + 1f));
                if (outside && alpha[i] < 0.5f)
                    Composite(surface.Pixels, i, effect->color, strength, true);
                else if (!outside && alpha[i] >= 0.5f)
                    Tint(surface.Pixels, i, effect->color, strength);
            }
        }

        private static Point GetShadowOffset(NativeDropShadowImageEffect* effect)
        {
            // Angle is the direction the shadow falls in: 0 = right, 90 = down.
            double angle = effect->angle * Math.PI / 180d;
            return new Point((int)Math.Round(effect->distance * Math.Cos(angle)), (int)Math.Round(effect->distance * Math.Sin(angle)));
        }

        private static Rectangle GetDropShadowBounds(NativeDropShadowImageEffect* effect, Size size)
        {
            Rectangle layer = new Rectangle(Point.Empty, size);
            if (effect->mode != (int)ShadowMode.Out)
                return layer;
            Rectangle shadow = Grow(size, effect->blur);
            shadow.Offset(GetShadowOffset(effect));
            return Rectangle.Union(layer, shadow);
        }

        /// <summary>
        /// A blurred copy of the layer's shape in the shadow colour, moved by Distance towards Angle:
        /// behind the layer (Out) or cast inwards from its edge (In).
        /// </summary>
        internal static void DropShadow(NativeDropShadowImageEffect* effect, EffectSurface surface)
        {
            int width = surface.Width, height = surface.Height;
            bool outside = effect->mode == (int)ShadowMode.Out;
            Point offset = GetShadowOffset(effect);
            float[] alpha = GetAlpha(surface);
            float[] shadow = new float[alpha.Length];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int sourceX = x - offset.X, sourceY = y - offset.Y;
                    float source = sourceX >= 0 && sourceX < width && sourceY >= 0 && sourceY < height ? alpha[sourceY * width + sourceX] : 0f;
                    shadow[y * width + x] = outside ? source : 1f - source;
                }
            BoxBlur(shadow, width, height, effect->blur);
            for (int i = 0; i < alpha.Length; i++)
                if (outside)
                    Composite(surface.Pixels, i, effect->color, shadow[i], true);
                else
                    Tint(surface.Pixels, i, effect->color, shadow[i]);
        }

        #endregion

        #region Helpers

        private static Rectangle Grow(Size size, int amount)
        {
            Rectangle rectangle = new Rectangle(Point.Empty, size);
            rectangle.Inflate(Math.Max(amount, 0), Math.Max(amount, 0));
            return rectangle;
        }

        private static float Clamp(float value)
        {
            return value < 0f ? 0f : value > 1f ? 1f : value;
        }

        private static int Argb(float alpha, float red, float green, float blue)
        {
            return (int)(Clamp(alpha) * 255f + 0.5f) << 24 | Channel(red) << 16 | Channel(green) << 8 | Channel(blue);
        }

        private static int Channel(float value)
        {
            return value < 0f ? 0 : value > 255f ? 255 : (int)(value + 0.5f);
        }

        private static float[] GetAlpha(EffectSurface surface)
        {
            float[] alpha = new float[surface.Pixels.Length];
            for (int i = 0; i < alpha.Length; i++)
                alpha[i] = (surface.Pixels[i] >> 24 & 255) / 255f;
            return alpha;
        }

        /// <summary>
        /// Puts color, with its alpha scaled by coverage, over or under the pixel.
        /// </summary>
        private static void Composite(int[] pixels, int i, int color, float coverage, bool under)
        {
            float colorAlpha = (color >> 24 & 255) / 255f * coverage, pixelAlpha = (pixels[i] >> 24 & 255) / 255f;
            int top = under ? pixels[i] : color, bottom = under ? color : pixels[i];
            float topAlpha = under ? pixelAlpha : colorAlpha, bottomAlpha = under ? colorAlpha : pixelAlpha;
            float alpha = topAlpha + bottomAlpha * (1f - topAlpha);
            if (alpha <= 0f)
                return;
            pixels[i] = Argb(alpha, Mix(top, bottom, 16, topAlpha, bottomAlpha * (1f - topAlpha)) / alpha,
                Mix(top, bottom, 8, topAlpha, bottomAlpha * (1f - topAlpha)) / alpha, Mix(top, bottom, 0, topAlpha, bottomAlpha * (1f - topAlpha)) / alpha);
        }

        private static float Mix(int first, int second, int shift, float firstWeight, float secondWeight)
        {
            return (first >> shift & 255) * firstWeight + (second >> shift & 255) * secondWeight;
        }

        /// <summary>
        /// Mixes color into the pixel's colour by coverage and the colour's alpha; the pixel keeps its alpha.
        /// </summary>
        private static void Tint(int[] pixels, int i, int color, float coverage)
        {
            int pixel = pixels[i];
            float amount = Clamp(coverage) * (color >> 24 & 255) / 255f;
            if ((pixel >> 24 & 255) == 0 || amount <= 0f)
                return;
            pixels[i] = Argb((pixel >> 24 & 255) / 255f, Mix(pixel, color, 16, 1f - amount, amount), Mix(pixel, color, 8, 1f - amount, amount), Mix(pixel, color, 0, 1f - amount, amount));
        }

        /// <summary>
        /// Approximate (3-4 chamfer) distance in pixels from every pixel to the nearest pixel outside
        /// the shape (toOutside; the surface's border counts as outside) or inside it. Pixels of the
        /// other kind get 0. The shape is where alpha is at least one half.
        /// </summary>
        private static float[] GetDistance(float[] alpha, int width, int height, bool toOutside)
        {
            const int far = int.MaxValue / 2;
            int[] distance = new int[alpha.Length];
            for (int i = 0; i < distance.Length; i++)
                distance[i] = (alpha[i] >= 0.5f) == toOutside ? far : 0;
            int edge = toOutside ? 0 : far;
            Func<int, int, int> at = (x, y) => x < 0 || y < 0 || x >= width || y >= height ? edge : distance[y * width + x];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int i = y * width + x;
                    distance[i] = Math.Min(distance[i], Math.Min(Math.Min(at(x - 1, y) + 3, at(x, y - 1) + 3), Math.Min(at(x - 1, y - 1) + 4, at(x + 1, y - 1) + 4)));
                }
            for (int y = height - 1; y >= 0; y--)
                for (int x = width - 1; x >= 0; x--)
                {
                    int i = y * width + x;
                    distance[i] = Math.Min(distance[i], Math.Min(Math.Min(at(x + 1, y) + 3, at(x, y + 1) + 3), Math.Min(at(x + 1, y + 1) + 4, at(x - 1, y + 1) + 4)));
                }
            float[] result = new float[distance.Length];
            for (int i = 0; i < result.Length; i++)
                result[i] = distance[i] / 3f;
            return result;
        }

        /// <summary>
        /// Box blur of the given radius, horizontally then vertically; outside the surface counts as 0.
        /// </summary>
        private static void BoxBlur(float[] values, int width, int height, int radius)
        {
            if (radius <= 0)
                return;
            float[] line = new float[Math.Max(width, height)];
            for (int pass = 0; pass < 2; pass++)
            {
                int count = pass == 0 ? width : height, lines = pass == 0 ? height : width;
                int step = pass == 0 ? 1 : width, lineStep = pass == 0 ? width : 1;
                for (int l = 0; l < lines; l++)
                {
                    int start = l * lineStep;
                    float sum = 0f;
                    for (int k = 0; k < Math.Min(radius, count); k++)
                        sum += values[start + k * step];
                    for (int k = 0; k < count; k++)
                    {
                        if (k + radius < count)
                            sum += values[start + (k + radius) * step];
                        if (k - radius - 1 >= 0)
                            sum -= values[start + (k - radius - 1) * step];
                        line[k] = sum / (2 * radius + 1);
                    }
                    for (int k = 0; k < count; k++)
                        values[start + k * step] = line[k];
                }
            }
        }

        /// <summary>
        /// The brush painted over the whole surface, lined up with the layer's origin.
        /// </summary>
        private static int[] GetBrushPixels(NativeXBrush* nativeXBrush, EffectSurface surface)
        {
            using (Bitmap bitmap = new Bitmap(surface.Width, surface.Height))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.TranslateTransform(surface.Origin.X, surface.Origin.Y);
                    graphics.FillRectangle(NativeBrushInterop.GetBrush(nativeXBrush), -surface.Origin.X, -surface.Origin.Y, surface.Width, surface.Height);
                }
                return new EffectSurface(bitmap).Pixels;
            }
        }

        #endregion
    }
}
