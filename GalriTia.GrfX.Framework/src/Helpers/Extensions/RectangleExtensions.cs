/*
 * Adds Center extension methods that return the midpoint of integer and floating-point rectangles.
 */
using System.Drawing;

namespace GalriTia.GrfX.Framework.Helpers.Extensions
{
    public static class RectangleExtensions
    {
        public static Point Center(this Rectangle rectangle)
        {
            // Integer division truncates, so Left 10 and Width 5 give X 12.
            return new Point(
                rectangle.Left + rectangle.Width / 2,
                rectangle.Top + rectangle.Height / 2);
        }

        public static PointF Center(this RectangleF rectangle)
        {
            // Float division keeps the half, so Left 10 and Width 5 give X 12.5.
            return new PointF(
                rectangle.Left + rectangle.Width / 2,
                rectangle.Top + rectangle.Height / 2);
        }
    }
}
