using System;
using System.Drawing;

namespace GalriTia.Common.Extensions
{
    public static class SizeExtensions
    {
        /// <summary>
        /// The size with the aspect ratio of ratioOf that fits inside bounds and touches two of its
        /// sides; with fill true, the size that covers bounds instead. E.g. 200x100 in 50x50 gives
        /// 50x25, or 100x50 with fill.
        /// </summary>
        public static SizeF CalculateSizeWithRatio(this SizeF ratioOf, SizeF bounds, bool fill)
        {
            var scaleX = bounds.Width / ratioOf.Width;
            var scaleY = bounds.Height / ratioOf.Height;
            var scale = fill ? Math.Max(scaleX, scaleY) : Math.Min(scaleX, scaleY);
            return new SizeF(ratioOf.Width * scale, ratioOf.Height * scale);
        }
    }
}
