using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.ImageFX;
using GalriTia.GrfX.Interfaces;

namespace GalriTia.GrfX
{
    /// <summary>
    /// Composites renderables into one bitmap, first = bottom: each at its Rectangle, rotated by its
    /// Angle about the rectangle's centre, with its Transparency (255 = opaque) and its visible
    /// ImageFX applied in Order. The bitmap covers the union of the results.
    /// </summary>
    public class Renderer : IDisposable
    {
        #region Fields

        private static Image _background;

        private IRenderContext _renderContext;
        private IEnumerable<IRenderable> _renderables;
        private RendererCache _rendererCache;
        private bool _renderExceptions = true;
        private bool _trimTransparentPixels;

        #endregion

        #region Constructors

        public Renderer(IRenderContext renderContext, IEnumerable<IRenderable> renderables)
            : this(renderContext, renderables, null)
        {
        }

        public Renderer(IRenderContext renderContext, IEnumerable<IRenderable> renderables, RendererCache rendererCache)
        {
            _renderContext = renderContext;
            _renderables = renderables;
            _rendererCache = rendererCache;
        }

        /// <summary>
        /// renderables may be null when only RenderPreview is used.
        /// </summary>
        public Renderer(IEnumerable<IRenderable> renderables, RendererCache rendererCache)
            : this(null, renderables, rendererCache)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The editor canvas's background; off-screen renders stay transparent.
        /// </summary>
        public static Image Background
        {
            get { return _background; }
            set { _background = value; }
        }

        /// <summary>
        /// When set (the default), a renderable whose Render throws a RenderableException is drawn
        /// as a marker in its rectangle; otherwise it is left out.
        /// </summary>
        public bool RenderExceptions
        {
            get { return _renderExceptions; }
            set { _renderExceptions = value; }
        }

        /// <summary>
        /// When set, the result is cropped to its pixels that are not fully transparent.
        /// </summary>
        public bool TrimTransparentPixels
        {
            get { return _trimTransparentPixels; }
            set { _trimTransparentPixels = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns null when nothing visible is rendered.
        /// </summary>
        public Bitmap RenderToBitmap()
        {
            return _renderables == null ? null : Render(_renderables);
        }

        /// <summary>
        /// Draws the renderables onto graphics at their own coordinates, first = bottom: the
        /// editor canvas, where the profile's origin is the canvas's.
        /// </summary>
        public void RenderToGraphics(Graphics graphics)
        {
            if (_renderables == null)
                return;
            foreach (IRenderable renderable in _renderables.Where(r => r.IsVisible))
            {
                if (_renderContext != null)
                    renderable.RenderContext = _renderContext;
                RectangleF destination;
                using (Bitmap bitmap = RenderRenderable(renderable, out destination))
                {
                    if (bitmap == null)
                        continue;
                    GraphicsState state = graphics.Save();
                    using (Matrix rotation = GetRotation(renderable))
                        graphics.MultiplyTransform(rotation);
                    graphics.DrawImage(bitmap, destination);
                    graphics.Restore(state);
                }
            }
        }

        /// <summary>
        /// Renders the renderables scaled to fit size, centred on a transparent bitmap of that size.
        /// </summary>
        public Bitmap RenderPreview(IEnumerable<IRenderable> renderables, Size size)
        {
            Bitmap preview = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
            using (Bitmap bitmap = Render(renderables))
            {
                if (bitmap != null)
                {
                    float scale = Math.Min((float)size.Width / bitmap.Width, (float)size.Height / bitmap.Height);
                    float width = bitmap.Width * scale, height = bitmap.Height * scale;
                    using (Graphics graphics = Graphics.FromImage(preview))
                    {
                        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        graphics.DrawImage(bitmap, (size.Width - width) / 2f, (size.Height - height) / 2f, width, height);
                    }
                }
            }
            return preview;
        }

        /// <summary>
        /// The union of the visible renderables' rectangles, grown by their image effects and rotated.
        /// </summary>
        public static RectangleF GetTotalRectangle(IEnumerable<IRenderable> renderables)
        {
            RectangleF total = RectangleF.Empty;
            foreach (IRenderable renderable in renderables.Where(r => r.IsVisible))
            {
                RectangleF rectangle = renderable.Rectangle;
                Rectangle area = new Rectangle(0, 0, (int)Math.Ceiling(rectangle.Width), (int)Math.Ceiling(rectangle.Height));
                Point origin = Point.Empty;
                foreach (ImageEffectBase effect in GetImageEffects(renderable))
                {
                    Rectangle bounds = ImageEffectFilters.GetBounds(effect, area.Size);
                    origin = new Point(origin.X - bounds.X, origin.Y - bounds.Y);
                    area.Size = bounds.Size;
                }
                RectangleF bounding = GetRotatedBounds(new RectangleF(rectangle.X - origin.X, rectangle.Y - origin.Y, area.Width, area.Height), renderable);
                total = total.IsEmpty ? bounding : RectangleF.Union(total, bounding);
            }
            return total;
        }

        public void Dispose()
        {
            _renderables = null;
            _rendererCache = null;
            _renderContext = null;
        }

        private static IEnumerable<ImageEffectBase> GetImageEffects(IRenderable renderable)
        {
            if (renderable.DisableImageFX)
                return Enumerable.Empty<ImageEffectBase>();
            return renderable.ImageFX.Where(e => e.IsVisible).OrderBy(e => e.Order).ToList();
        }

        private static RectangleF GetRotatedBounds(RectangleF rectangle, IRenderable renderable)
        {
            PointF[] corners = { rectangle.Location, new PointF(rectangle.Right, rectangle.Top), new PointF(rectangle.Right, rectangle.Bottom), new PointF(rectangle.Left, rectangle.Bottom) };
            using (Matrix matrix = GetRotation(renderable))
                matrix.TransformPoints(corners);
            // Rounded so that, say, a quarter turn does not leave 44.99999 behind.
            Func<float, float> round = value => (float)Math.Round(value, 3);
            return RectangleF.FromLTRB(round(corners.Min(p => p.X)), round(corners.Min(p => p.Y)), round(corners.Max(p => p.X)), round(corners.Max(p => p.Y)));
        }

        private static Matrix GetRotation(IRenderable renderable)
        {
            RectangleF rectangle = renderable.Rectangle;
            Matrix matrix = new Matrix();
            matrix.RotateAt(renderable.Angle, new PointF(rectangle.X + rectangle.Width / 2f, rectangle.Y + rectangle.Height / 2f));
            return matrix;
        }

        private Bitmap Render(IEnumerable<IRenderable> renderables)
        {
            List<KeyValuePair<IRenderable, RectangleF>> placed = new List<KeyValuePair<IRenderable, RectangleF>>();
            List<Bitmap> bitmaps = new List<Bitmap>();
            try
            {
                RectangleF total = RectangleF.Empty;
                foreach (IRenderable renderable in renderables.Where(r => r.IsVisible))
                {
                    if (_renderContext != null)
                        renderable.RenderContext = _renderContext;
                    RectangleF destination;
                    Bitmap bitmap = RenderRenderable(renderable, out destination);
                    if (bitmap == null)
                        continue;
                    bitmaps.Add(bitmap);
                    placed.Add(new KeyValuePair<IRenderable, RectangleF>(renderable, destination));
                    RectangleF bounding = GetRotatedBounds(destination, renderable);
                    total = total.IsEmpty ? bounding : RectangleF.Union(total, bounding);
                }
                Rectangle canvas = Rectangle.FromLTRB((int)Math.Floor(total.Left), (int)Math.Floor(total.Top), (int)Math.Ceiling(total.Right), (int)Math.Ceiling(total.Bottom));
                if (canvas.Width <= 0 || canvas.Height <= 0)
                    return null;

                Bitmap result = new Bitmap(canvas.Width, canvas.Height, PixelFormat.Format32bppArgb);
                using (Graphics graphics = Graphics.FromImage(result))
                {
                    graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    graphics.SmoothingMode = SmoothingMode.HighQuality;
                    for (int i = 0; i < bitmaps.Count; i++)
                    {
                        graphics.ResetTransform();
                        graphics.TranslateTransform(-canvas.X, -canvas.Y);
                        using (Matrix rotation = GetRotation(placed[i].Key))
                            graphics.MultiplyTransform(rotation);
                        graphics.DrawImage(bitmaps[i], placed[i].Value);
                    }
                }
                return _trimTransparentPixels ? Trim(result) : result;
            }
            finally
            {
                bitmaps.ForEach(b => b.Dispose());
            }
        }

        /// <summary>
        /// The renderable's bitmap with its effects and transparency applied, and where it goes
        /// before rotation; null when there is nothing to draw.
        /// </summary>
        private Bitmap RenderRenderable(IRenderable renderable, out RectangleF destination)
        {
            RectangleF rectangle = renderable.Rectangle;
            destination = rectangle;
            Bitmap rendered;
            try
            {
                rendered = RenderCached(renderable);
            }
            catch (RenderableException renderableException)
            {
                if (!_renderExceptions)
                    return null;
                Bitmap marker = RenderException(renderableException, rectangle.Size);
                destination.Size = marker.Size;
                return marker;
            }
            if (rendered == null)
                return null;

            EffectSurface surface;
            using (rendered)
                surface = new EffectSurface(rendered);
            float scaleX = rectangle.Width / surface.Width, scaleY = rectangle.Height / surface.Height;
            if (renderable.TrimTransparentPixels)
            {
                Rectangle opaque = surface.GetOpaqueBounds();
                if (opaque.IsEmpty)
                    return null;
                surface.Resize(opaque);
            }
            foreach (ImageEffectBase effect in GetImageEffects(renderable))
                ImageEffectFilters.Apply(effect, surface);
            if (renderable.Transparency < 255)
                for (int i = 0; i < surface.Pixels.Length; i++)
                {
                    int alpha = (surface.Pixels[i] >> 24 & 255) * Math.Max(renderable.Transparency, 0) / 255;
                    surface.Pixels[i] = alpha << 24 | surface.Pixels[i] & 0xFFFFFF;
                }
            destination = new RectangleF(rectangle.X - surface.Origin.X * scaleX, rectangle.Y - surface.Origin.Y * scaleY, surface.Width * scaleX, surface.Height * scaleY);
            return surface.ToBitmap();
        }

        /// <summary>
        /// With a cache, a renderable that must not re-render reuses its last bitmap.
        /// </summary>
        private Bitmap RenderCached(IRenderable renderable)
        {
            if (_rendererCache == null)
                return renderable.Render();
            Bitmap cached = _rendererCache.GetCachedBitmap(renderable.RenderableId);
            if (cached != null && renderable.DisableReRender)
                return cached;
            Bitmap rendered = renderable.Render();
            if (rendered != null)
                _rendererCache.SetCachedBitmap(renderable.RenderableId, rendered);
            return rendered;
        }

        /// <summary>
        /// A marker for a renderable that could not render: red for errors, orange for warnings,
        /// blue for information, crossed, with the message.
        /// </summary>
        private static Bitmap RenderException(RenderableException renderableException, SizeF size)
        {
            Color color = renderableException.Type == RenderableExceptionType.Error ? Color.Red : renderableException.Type == RenderableExceptionType.Warning ? Color.Orange : Color.RoyalBlue;
            Bitmap bitmap = new Bitmap(Math.Max((int)Math.Ceiling(size.Width), 16), Math.Max((int)Math.Ceiling(size.Height), 16), PixelFormat.Format32bppArgb);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Brush fill = new SolidBrush(Color.FromArgb(64, color)))
            using (Pen pen = new Pen(color, 2f))
            using (Brush text = new SolidBrush(color))
            {
                graphics.FillRectangle(fill, 0, 0, bitmap.Width, bitmap.Height);
                graphics.DrawRectangle(pen, 1, 1, bitmap.Width - 2, bitmap.Height - 2);
                graphics.DrawLine(pen, 0, 0, bitmap.Width, bitmap.Height);
                graphics.DrawLine(pen, bitmap.Width, 0, 0, bitmap.Height);
                graphics.DrawString(renderableException.Message, SystemFonts.DefaultFont, text, new RectangleF(4, 4, bitmap.Width - 8, bitmap.Height - 8));
            }
            return bitmap;
        }

        private static Bitmap Trim(Bitmap bitmap)
        {
            EffectSurface surface;
            using (bitmap)
                surface = new EffectSurface(bitmap);
            Rectangle opaque = surface.GetOpaqueBounds();
            if (opaque.IsEmpty)
                return null;
            surface.Resize(opaque);
            return surface.ToBitmap();
        }

        #endregion
    }
}
