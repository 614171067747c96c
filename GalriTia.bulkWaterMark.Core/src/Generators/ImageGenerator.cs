/*
 * Turns a batch image into a watermarked bitmap. RenderSingleImage makes a bitmap the size of the
 * source, then fills it with the source or hands the source to the profile's replacement layer. It
 * then calls RenderLayerGroup for each layer group. RenderLayerGroup gets the group's bitmap from
 * the WatermarkGenerator, resizes and rotates it for preview, auto-scale and tiling, and places it
 * through RenderWatermark at the enabled anchors or across a tile grid. The generator's
 * RenderContext and the profile's notifications are changed for one RenderSingleImage call and
 * restored in its finally block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.Common.Base;
using GalriTia.Common.Extensions;
using GalriTia.GrfX;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.Framework.Generators;
using GalriTia.GrfX.Helpers;
using GalriTia.GrfX.Interfaces;

namespace GalriTia.bulkWaterMark.Core.Generators
{
    public class ImageGenerator
    {
        /// <summary>
        /// Matches the factor in WatermarkRenderContext. In preview, watermarks are rendered at
        /// five times the render size and divided by this value when percent-sized layers are
        /// scaled back.
        /// </summary>
        private const float PreviewFactor = 5f;
        private readonly WatermarkProfile _profile;
        private readonly WatermarkGenerator _watermarkGenerator;
        /// <summary>
        /// Hash of the last batch image seen in Random mode. It starts at 0 and lets the random
        /// position be reseeded only when a different image arrives.
        /// </summary>
        private int _previousBatchImageHashCode;
        /// <summary>
        /// Copied onto the watermark generator before each layer group is rendered.
        /// </summary>
        private bool _renderExceptions = true;

        public ImageGenerator(WatermarkProfile profile)
		{
            _profile = profile;
            _watermarkGenerator = new WatermarkGenerator(profile);
        }

        /// <summary>
        /// The three constructors differ only in how the WatermarkGenerator is given renderer
        /// caching: default, switched by a flag, or a supplied cache.
        /// </summary>
        public ImageGenerator(WatermarkProfile profile, bool useRendererCache)
        {
            _profile = profile;
            _watermarkGenerator = new WatermarkGenerator(profile, useRendererCache);
        }

        public ImageGenerator(WatermarkProfile profile, RendererCache cache)
        {
            _profile = profile;
            _watermarkGenerator = new WatermarkGenerator(profile, cache);
        }

        public bool RenderExceptions
        {
            get { return _renderExceptions; }
            set { _renderExceptions = value; }
        }

        /// <summary>
        /// In preview the render context enlarges the render size by PreviewFactor.
        /// RenderLayerGroup then scales watermarks and offsets by the ratio of Size to
        /// OriginalSize.
        /// </summary>
        public bool IsPreview { get; set; }

	    /// <summary>
	    /// The returned bitmap has the pixel size and resolution of batchImage.Image and belongs to
	    /// the caller. Watermarks, however, are placed against batchImage.Size.
	    /// </summary>
	    public Bitmap RenderSingleImage(BatchImage batchImage, 
                                        InterpolationMode interpolationMode = InterpolationMode.HighQualityBicubic, 
                                        bool clearTransparent = true)
        {
            // Create the output image
            var image = new Bitmap(batchImage.Image.Width, batchImage.Image.Height);
            
            // Get replacement layer if profile is configured to replace input image
            BatchImageReplacementLayer replacementLayer = null;

            // The finally block undoes each change made here even when a layer throws, so the
            // profile and generator do not stay in render state.
            try
            {
                // Disable property change events
                _profile.ToggleNotifyProperty(false);
            
                // Ensure same resolution
                image.SetResolution(batchImage.Image.HorizontalResolution, batchImage.Image.VerticalResolution);
            
                // Set render context
                _watermarkGenerator.RenderContext = new WatermarkRenderContext(batchImage, IsPreview);

                // Set current batch image for expressions
                if (batchImage.FileInfo != null)
                {
                    // Without a FileInfo, the resolver keeps whatever batch image it was last
                    // given.
                    _profile.ExpressionResolver.CurrentBatchImage = batchImage;
                }

                using (var graphics = Graphics.FromImage(image))
                {
                    // Transparent keeps alpha where nothing is drawn, while white gives a solid
                    // background.
                    if (clearTransparent)
                    {
                        graphics.Clear(Color.Transparent);
                    }
                    else
                    {
                        graphics.Clear(Color.White);
                    }

                    if (!_profile.HasBatchImageReplacementLayer)
                    {
                        graphics.SmoothingMode = SmoothingMode.Default;
                        graphics.InterpolationMode = InterpolationMode.Default;
                        graphics.CompositingQuality = CompositingQuality.Default;
                        // SourceCopy writes the source pixels, alpha included, instead of blending
                        // them. The target has the source's size, so the copy is one to one.
                        graphics.CompositingMode = CompositingMode.SourceCopy;
                        
                        graphics.DrawImage(batchImage.Image, new Rectangle(0, 0, image.Width, image.Height));
                    }
                    else
                    {
                        // Batch image is rendered by the replacement layer
                        replacementLayer = _profile.Layers.OfType<BatchImageReplacementLayer>().Single();
                        // Single() throws unless exactly one replacement layer exists. The layer
                        // receives the context and image so it draws the source itself when its
                        // group renders. Its BatchImage is cleared again in finally.
                        replacementLayer.RenderContext = _watermarkGenerator.RenderContext;
                        replacementLayer.BatchImage = batchImage;
                    }

                    // Smooth now for watermark
                    graphics.SmoothingMode = SmoothingMode.HighQuality;
                    graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    graphics.InterpolationMode = interpolationMode;
                    graphics.CompositingQuality = CompositingQuality.HighQuality;
                    // From here on, layers blend over what is already drawn.
                    graphics.CompositingMode = CompositingMode.SourceOver;

                    // Paint layers on top
                    foreach (var layerGroup in _profile.LayerGroups.Reverse())
                    {
                        // Groups are walked in reverse, so the first group in LayerGroups is
                        // painted last and ends on top.
                        RenderLayerGroup(graphics, batchImage, layerGroup, batchImage.Size, interpolationMode);
                    }
                }
            }
            finally
            {
                // Enable property change events
                _profile.ToggleNotifyProperty(true);
            
                // Reset render context
                _watermarkGenerator.RenderContext = null;

                if (replacementLayer != null)
                {
                    // Leaves the layer holding no image between calls.
                    replacementLayer.BatchImage = null;
                }
            }

            return image;
        }

        /// <summary>
        /// Draws one group's watermark onto graphics, using imageSize as the area for anchors and
        /// tiling bounds. Each step that replaces the watermark bitmap disposes the old one, and
        /// every exit path disposes the last one.
        /// </summary>
        private void RenderLayerGroup(Graphics graphics, BatchImage batchImage, LayerGroup group, Size imageSize, InterpolationMode interpolationMode)
        {
            // Set on every call, so a change to RenderExceptions applies from the next group on.
            _watermarkGenerator.RenderExceptions = RenderExceptions;
            var watermark = _watermarkGenerator.Render(group);

            // A group that yields no bitmap is skipped.
            if (watermark == null) return;

            // Scale value to original image size
            if (!IsPreview && _profile.HasBatchImageReplacementLayer)
            {
                // In final output with a replacement layer, the watermark is stretched to exactly
                // Size.Width by Size.Height.
                var resized = watermark.Resize(batchImage.Size.Width, batchImage.Size.Height, BitmapResizeMode.FillExact, InterpolationMode.HighQualityBicubic);
                watermark.Dispose();
                watermark = resized;
            }

            // The cast throws if a group carries settings of another type.
            var settings = (WatermarkSettings) group.Settings;

            // Rotating within the margin bakes the angle into the bitmap here. Later sizing and
            // positions then use the rotated bitmap's dimensions, and no draw-time rotation is
            // applied.
            if (settings.Angle != 0 && settings.RotateWithinMargin)
            {
                var bitmap = watermark.Rotate(settings.Angle, interpolationMode);
                watermark.Dispose();
                watermark = bitmap;
            }

            var offset = settings.Offset;

            if (IsPreview)
            {
                // Percent-sized layers in preview are brought to original-image pixels. For
                // example, a 1000 px wide watermark with preview width 400 and original width 2000
                // gives 1000 / 5 / 400 * 2000 = 1000. The preview scaling further down then
                // shrinks it back.
                if (group.Layers.Any(l => l.WidthSizeMode == LayerSizeMode.Percent || l.HeightSizeMode == LayerSizeMode.Percent))
                {
                    // Scale value to original image size
                    var width = watermark.Size.Width / PreviewFactor / batchImage.Size.Width * batchImage.OriginalSize.Width;
                    var height = watermark.Size.Height / PreviewFactor / batchImage.Size.Height * batchImage.OriginalSize.Height;
                    var resized = watermark.Resize((int)width, (int)height, BitmapResizeMode.FillExact, interpolationMode);
                    watermark.Dispose();
                    watermark = resized;
                }
            }

            // Check if watermark should be resized to fit if too large
            if ((settings.AutoScale && (watermark.Size.Width > imageSize.Width || watermark.Size.Height > imageSize.Height)) || 
                (settings.Mode == WatermarkPositionMode.Tile && settings.TileSize != 100))
            {
                // Scale factor used in preview to determine the visible watermark size
                float scaleFactorWidth = 1, scaleFactorHeight = 1;
                // This branch runs when auto-scale is on and the watermark is larger than
                // imageSize in either direction, or when tiling at a TileSize other than 100. The
                // factors start at 1 for final output and at Size / OriginalSize in preview. The
                // texture factors keep that ratio for the offsets.
                float textureScaleFactorWidth = 1, textureScaleFactorHeight = 1;
                if (IsPreview)
                {
                    scaleFactorWidth = textureScaleFactorWidth = (float)batchImage.Size.Width / batchImage.OriginalSize.Width;
                    scaleFactorHeight = textureScaleFactorHeight = (float)batchImage.Size.Height / batchImage.OriginalSize.Height;
                }
                
                if (settings.AutoScale && (watermark.Size.Width > imageSize.Width || watermark.Size.Height > imageSize.Height))
                {
                    // When the watermark plus the offset on both sides would overflow the image,
                    // each factor is recomputed on its own so the watermark fills the space inside
                    // the margins. For example, width 1200 and offset 50 in a 1000 px image give
                    // (1000 - 100) / 1200 = 0.75, or 900 px. Width and height can get different
                    // factors.
                    if ((offset.X*2 + watermark.Width)*scaleFactorWidth > batchImage.Size.Width ||
                        (offset.Y*2 + watermark.Height)*scaleFactorHeight > batchImage.Size.Height)
                    {
                        scaleFactorWidth = (batchImage.Size.Width - 2*scaleFactorWidth*offset.X)/watermark.Width;
                        scaleFactorHeight = (batchImage.Size.Height - 2*scaleFactorHeight*offset.Y)/watermark.Height;
                    }
                }

                if (settings.Mode == WatermarkPositionMode.Tile)
                {
                    // TileSize is a percentage applied on top of any auto-scale factor, so 50
                    // halves both sides.
                    scaleFactorWidth *= settings.TileSize/100f;
                    scaleFactorHeight *= settings.TileSize/100f;
                }

                var width = (int) (watermark.Width*scaleFactorWidth);
                var height = (int) (watermark.Height*scaleFactorHeight);

                // A result below one pixel skips the group.
                if (width < 1 || height < 1) { watermark.Dispose(); return; }

                // A failed resize skips this group rather than failing the whole image.
                try
                {
                    var resized = watermark.Resize(width, height, BitmapResizeMode.FillExact, interpolationMode);
                    watermark.Dispose();
                    watermark = resized;
                }
                catch (Exception)
                {
                    watermark.Dispose();
                    return;
                }

                // In final output the texture factors stay 1, so only preview changes the offsets.
                if (batchImage.Size != batchImage.OriginalSize)
                {
                    offset.X = (int)(offset.X * textureScaleFactorWidth);
                    offset.Y = (int)(offset.Y * textureScaleFactorHeight);
                }
            }
            else if (IsPreview)
            {
                // Scale value to current image size apply for commandline:
                //  i.e. render 100px width image, watermark is in original size 200px, then watermark needs to be 100px, too
                var textureScaleFactorWidth = (float)batchImage.Size.Width / batchImage.OriginalSize.Width;
                var textureScaleFactorHeight = (float)batchImage.Size.Height / batchImage.OriginalSize.Height;
                var width = (int)(watermark.Width * textureScaleFactorWidth);
                var height = (int)(watermark.Height * textureScaleFactorHeight);

                if (width < 1 || height < 1) { watermark.Dispose(); return; }

                try
                {
                    var resized = watermark.Resize(width, height, BitmapResizeMode.FillExact, interpolationMode);
                    watermark.Dispose();
                    watermark = resized;
                }
                catch (Exception)
                {
                    watermark.Dispose();
                    return;
                }

                if (batchImage.Size != batchImage.OriginalSize)
                {
                    offset.X = (int)(offset.X * textureScaleFactorWidth);
                    offset.Y = (int)(offset.Y * textureScaleFactorHeight);
                }
            }

            ImageAttributes imageAttributes = null;

            // Transparency runs from 0 to 255. Below 255 the color matrix scales alpha by
            // Transparency / 255, so 128 draws at about 50 % opacity. At 255 no attributes are
            // used.
            if (settings.Transparency < 255)
            {
                imageAttributes = new ImageAttributes();
                imageAttributes.SetColorMatrix(new ColorMatrix
                {
                    Matrix33 = 1.0f / 255f * settings.Transparency
                }, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
            }

            // Without RotateWithinMargin the bitmap stays unrotated, and the angle is applied by a
            // transform when it is drawn.
            var angle = !settings.RotateWithinMargin ? settings.Angle : 0;

            switch (settings.Mode)
            {
                case WatermarkPositionMode.Corners:
                case WatermarkPositionMode.Random:
                    // Seed random position to get the same random position after rendering of image
                    if (settings.Mode == WatermarkPositionMode.Random)
                    {
                        // Reseeds only when the batch image's hash differs from the last one, so
                        // rendering the same image again keeps its random position. The anchor
                        // checks below then run as in Corners mode.
                        var hashCode = batchImage.GetHashCode();
                        if (_previousBatchImageHashCode != hashCode)
                        {
                            _previousBatchImageHashCode = hashCode;
                            settings.SeedRandomPosition();
                        }
                    }

                    // Top left = start position, no frame around
                    if (settings.IsCornerEnabled("TopLeft"))
                        RenderWatermark(graphics, watermark, new Point(offset.X, offset.Y), angle, imageAttributes);

                    // On a 1000 px wide image a 200 px watermark is centered at x = 400. Centered
                    // axes ignore the offset.
                    if (settings.IsCornerEnabled("TopCenter"))
                        RenderWatermark(graphics, watermark, new Point((int)(imageSize.Width * 0.5 - watermark.Width * 0.5), offset.Y), angle, imageAttributes);

                    // Right and bottom anchors keep the offset from the far edge, so 1000 - 200 -
                    // 50 = 750 for offset 50.
                    if (settings.IsCornerEnabled("TopRight"))
                        RenderWatermark(graphics, watermark, new Point(imageSize.Width - watermark.Width - offset.X, offset.Y), angle, imageAttributes);


                    if (settings.IsCornerEnabled("MiddleLeft"))
                        RenderWatermark(graphics, watermark,
                                        new Point(offset.X, (int) (imageSize.Height*0.5 - watermark.Height*0.5)), angle, imageAttributes);
                    if (settings.IsCornerEnabled("MiddleCenter"))
                        RenderWatermark(graphics, watermark,
                                        new Point((int) (imageSize.Width*0.5 - watermark.Width*0.5),
                                                  (int) (imageSize.Height*0.5 - watermark.Height*0.5)), angle, imageAttributes);
                    if (settings.IsCornerEnabled("MiddleRight"))
                        RenderWatermark(graphics, watermark,
                                        new Point(imageSize.Width - watermark.Width - offset.X,
                                                  (int) (imageSize.Height*0.5 - watermark.Height*0.5)), angle, imageAttributes);


                    if (settings.IsCornerEnabled("BottomLeft"))
                        RenderWatermark(graphics, watermark,
                                        new Point(offset.X, imageSize.Height - watermark.Height - offset.Y), angle, imageAttributes);
                    if (settings.IsCornerEnabled("BottomCenter"))
                        RenderWatermark(graphics, watermark,
                                        new Point((int) (imageSize.Width*0.5 - watermark.Width*0.5),
                                                  imageSize.Height - watermark.Height - offset.Y), angle, imageAttributes);
                    if (settings.IsCornerEnabled("BottomRight"))
                        RenderWatermark(graphics, watermark,
                                        new Point(imageSize.Width - watermark.Width - offset.X,
                                                  imageSize.Height - watermark.Height - offset.Y), angle, imageAttributes);

                    break;
                case WatermarkPositionMode.Tile:

                    // Top left = start position
                    var start = settings.TileStart;
                    // The grid grows from TileStart, stepping by watermark size plus offset.
                    var x = start.X;
                    var y = start.Y;

                    // Left and right of start pos
                    var rowPositions = new List<Point> { new Point(x, y) };

                    // Each pass adds the point one step further left and stops once the current
                    // point is left of 0, so the row reaches one tile past the left edge. For
                    // example, x = 100, width 200 and offset 10 add only -110.
                    for (var i = x; i >= 0; i = i - offset.X - watermark.Width)
                    {
                        rowPositions.Add(new Point(i - offset.X - watermark.Width, y));
                    }

                    // Rightward, the row ends with one point beyond imageSize.Width, so tiles
                    // reach past the right edge.
                    for (var i = x; i <= imageSize.Width; i = i + watermark.Width + offset.X)
                    {
                        rowPositions.Add(new Point(i + watermark.Width + offset.X, y));
                    }

                    // Above and below
                    var columnPositions = new List<Point>();

                    foreach (var p in rowPositions)
                    {
                        // Rows are added above and below each column point; the start row is
                        // already in rowPositions.
                        for (var i = y; i >= 0; i = i - offset.Y - watermark.Height)
                        {
                            columnPositions.Add(new Point(p.X, i - offset.Y - watermark.Height));
                        }

                        // Downward, each column likewise ends one tile beyond imageSize.Height.
                        for (var i = y; i <= imageSize.Height; i = i + watermark.Height + offset.Y)
                        {
                            columnPositions.Add(new Point(p.X, i + watermark.Height + offset.Y));
                        }
                    }

                    var positions = new List<Point>();

                    positions.AddRange(rowPositions);
                    positions.AddRange(columnPositions);

                    foreach (var position in positions)
                    {
                        RenderWatermark(graphics, watermark, position, angle, imageAttributes);
                    }
                    break;
            }

            if (imageAttributes != null)
            {
                imageAttributes.Dispose();
            }

            // Releases the last bitmap produced above.
            watermark.Dispose();
        }

        /// <summary>
        /// Rotates around the watermark's center when angle is non-zero, then draws the watermark
        /// at its own size. ResetTransform leaves the graphics with an identity transform, whatever
        /// it held before.
        /// </summary>
        private void RenderWatermark(Graphics graphics, Image watermark, Point position, int angle, ImageAttributes imageAttributes)
        {
            Matrix savedMatrix = null;

            if (angle != 0)
            {
                savedMatrix = new Matrix();
                // Width / 2 is integer division, so a 201 px watermark turns around x + 100.
                savedMatrix.RotateAt(angle, new PointF(position.X + watermark.Width/2, position.Y + watermark.Height/2));
                graphics.Transform = savedMatrix;
            }

            if (imageAttributes == null)
            {
                graphics.DrawImage(watermark, position.X, position.Y, watermark.Width, watermark.Height);
            }
            else
            {
                // This overload takes a source rectangle so it can apply the alpha matrix.
                graphics.DrawImage(watermark, new Rectangle(position.X, position.Y, watermark.Width, watermark.Height), 0, 0, watermark.Width, watermark.Height, GraphicsUnit.Pixel, imageAttributes);
            }

            graphics.ResetTransform();

            if (savedMatrix != null)
            {
                savedMatrix.Dispose();
            }
        }
    }
}
