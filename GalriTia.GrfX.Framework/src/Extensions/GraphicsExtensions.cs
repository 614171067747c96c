namespace GalriTia.GrfX.Framework.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    using GalriTia.Common.Extensions;

    public static class GraphicsExtensions
    {
        #region Outline Frame

        /// <summary>
        /// Draws a rounded rectangle.
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics" /> object.</param>
        /// <param name="pen">The <see cref="Pen" />.</param>
        /// <param name="rectangle">The rectangle.</param>
        /// <param name="cornerRadius">The corner radius.</param>
        public static void DrawRoundedRectangle(this Graphics graphics, Pen pen, RectangleF rectangle, int cornerRadius)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }

            if (pen == null)
            {
                throw new ArgumentNullException("pen");
            }

            using (GraphicsPath path = GetRoundedRectangle(rectangle, cornerRadius))
            {
                graphics.DrawPath(pen, path);
            }
        }

        /// <summary>
        /// Draws all rounded rectangles.
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics" /> object.</param>
        /// <param name="pen">The <see cref="Pen" />.</param>
        /// <param name="rectangles">The rectangles.</param>
        /// <param name="cornerRadius">The corner radius.</param>
        public static void DrawRoundedRectangles(this Graphics graphics, Pen pen, IEnumerable<RectangleF> rectangles, int cornerRadius)
        {
            // No null checks here; null rectangles throw in ForEach, and graphics or pen are
            // checked per item only, so nothing is checked when the list is empty.
            rectangles.ForEach(r => graphics.DrawRoundedRectangle(pen, r, cornerRadius));
        }
        #endregion Outline Frame

        #region Fill Frame

        /// <summary>
        /// Fills the rounded rectangle.
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics" /> object.</param>
        /// <param name="brush">The <see cref="Brush" />.</param>
        /// <param name="rectangle">The rectangle.</param>
        /// <param name="cornerRadius">The corner radius.</param>
        public static void FillRoundedRectangle(this Graphics graphics, Brush brush, RectangleF rectangle, int cornerRadius)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }

            if (brush == null)
            {
                throw new ArgumentNullException("brush");
            }

            using (GraphicsPath path = GetRoundedRectangle(rectangle, cornerRadius))
            {
                graphics.FillPath(brush, path);
            }
        }

        /// <summary>
        /// Fills all rounded rectangles.
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics" /> object.</param>
        /// <param name="brush">The brush.</param>
        /// <param name="rectangles">The rectangles.</param>
        /// <param name="cornerRadius">The corner radius.</param>
        public static void FillRoundedRectangles(this Graphics graphics, Brush brush, IEnumerable<RectangleF> rectangles, int cornerRadius)
        {
            // No null checks here; null rectangles throw in ForEach, and graphics or brush are
            // checked per item only, so nothing is checked when the list is empty.
            rectangles.ForEach(r => graphics.FillRoundedRectangle(brush, r, cornerRadius));
        }
        #endregion Fill Frame

        #region Private Functions

        /// <summary>
        /// Gets the rounded rectangle.
        /// </summary>
        /// <param name="rectangle">The rectangle.</param>
        /// <param name="cornerRadius">The corner radius.</param>
        /// <returns>The new rounded <see cref="GraphicsPath" />.</returns>
        private static GraphicsPath GetRoundedRectangle(RectangleF rectangle, int cornerRadius)
        {
            // The corner arcs are sized by their bounding square, which is twice the radius: a
            // radius of 5 gives 10 by 10.
            int diameter = cornerRadius * 2;
            // Size converts implicitly to SizeF.
            SizeF size = new Size(diameter, diameter);
            RectangleF arc = new RectangleF(rectangle.Location, size);

            GraphicsPath path = new GraphicsPath();

            // if the corner radius is zero no special rectangle has to be drawn
            if (cornerRadius == 0)
            {
                path.AddRectangle(rectangle);
                return path;
            }

            // top left
            path.AddArc(arc, 180f, 90f);

            // top right
            arc.X = rectangle.Right - diameter;
            // Each arc covers 90 degrees, going clockwise from 180 at the left, so the four arcs
            // join into one outline.
            path.AddArc(arc, 270f, 90f);

            // bottom right
            arc.Y = rectangle.Bottom - diameter;
            path.AddArc(arc, 0f, 90f);

            // bottom left
            arc.X = rectangle.Left;
            path.AddArc(arc, 90f, 90f);

            // Closing the figure adds the straight left edge from the last arc back to the first.
            path.CloseFigure();

            return path;
        }
        #endregion Private Functions
    }
}
