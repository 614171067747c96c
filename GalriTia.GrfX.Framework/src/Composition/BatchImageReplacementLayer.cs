/*
 * Draws a batch image into a rectangle that each subclass supplies, resized with a subclass-chosen
 * mode, and then tells every image effect to leave that rectangle alone. Assigning a different
 * BatchImage invalidates the layer. On each pre-render, a null image clears every effect's ignore
 * rectangle. A rectangle under one unit wide or high returns without drawing or touching the
 * effects. Otherwise a copy of the original image is set to the target's DPI, resized, drawn at
 * the rectangle's location, and its final bounds become the effects' ignore rectangle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using GalriTia.Common.Extensions;
using GalriTia.GrfX.Framework.Generators;
using System.Xml.Serialization;

namespace GalriTia.GrfX.Framework.Composition
{
    public abstract class BatchImageReplacementLayer : Layer
    {
        [XmlIgnore]
        public BatchImage BatchImage
        {
            get { return _batchImage; }
            set
            {
                // Assigning the same instance again returns early, so it causes no re-render.
                if (_batchImage == value)
                    return;
                _batchImage = value;
                Invalidate();
            }
        }

        protected abstract RectangleF OnGetReplacementRectangle();

        protected virtual BitmapResizeMode OnGetResizeMode()
        {
            return BitmapResizeMode.Fit;
        }

        protected sealed override void OnPreRender(Graphics graphics)
        {
            if (BatchImage == null)
            {
                ImageFX.ForEach(f => f.IgnoreRectangle = RectangleF.Empty);
                return;
            }

            var replacementRectangle = OnGetReplacementRectangle();
            if (replacementRectangle.Size.Width < 1f || replacementRectangle.Size.Height < 1f)
                return;

            // Working on a clone means SetResolution and the resize never alter
            // BatchImage.OriginalImage, and the using block disposes the copy after drawing.
            using (var sourceImage = (Bitmap)BatchImage.OriginalImage.Clone())
            {
                // Matching the bitmap DPI to the Graphics keeps DrawImage from rescaling it, so
                // the image lands at its pixel size.
                sourceImage.SetResolution(graphics.DpiX, graphics.DpiY);
                using (var image = sourceImage.Resize(replacementRectangle.Width, replacementRectangle.Height, OnGetResizeMode(), InterpolationMode.HighQualityBicubic))
                {
                    // The resized image can differ in size from the requested box, depending on
                    // the resize mode, so the rectangle takes the real image size; the ignore
                    // rectangle then covers exactly the drawn pixels.
                    replacementRectangle = new RectangleF(replacementRectangle.Location, image.Size);
                    graphics.DrawImage(image, replacementRectangle.Location); 
                }
            }
            ImageFX.ForEach(f => f.IgnoreRectangle = replacementRectangle);
        }

        private BatchImage _batchImage;
    }
}
