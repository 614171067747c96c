/*
 * Tells the watermark generator which size to render at: a fixed size, the batch image's size, or,
 * in preview, five times that size.
 */
using System.Drawing;
using GalriTia.GrfX.Framework.Generators;
using GalriTia.GrfX.Helpers;
using GalriTia.GrfX.Interfaces;

namespace GalriTia.bulkWaterMark.Core.Generators
{
    public class WatermarkRenderContext : IRenderContext
    {
        private const float PreviewFactor = 5f;
        private readonly BatchImage _batchImage;
        private readonly Size _size;
        private readonly bool _isPreview;

        /// <summary>
        /// Leaves _batchImage null, so RenderSize returns this size.
        /// </summary>
        public WatermarkRenderContext(Size size)
        {
            _size = size;
        }

        public WatermarkRenderContext(BatchImage batchImage)
        {
            _batchImage = batchImage;
        }

        public WatermarkRenderContext(BatchImage batchImage, bool isPreview) : this(batchImage)
        {
            _isPreview = isPreview;
        }

        public SizeF RenderSize 
        {
            get 
            { 
                if (_batchImage == null) return _size;
                if (!_isPreview) return _batchImage.Size;
                // In preview a 200 x 150 image renders at 1000 x 750, and ImageGenerator divides
                // by the same factor.
                return new SizeF(_batchImage.Size.Width * PreviewFactor, _batchImage.Size.Height * PreviewFactor);
            } 
        }
    }
}
