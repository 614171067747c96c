/*
 * Geometry helpers that map an object's axis-aligned Rectangle to points rotated by its Angle
 * around its Center, and back. GetRotatedRectangle returns the four corners and GetSelectorPoints
 * the eight resize handles, both rotated clockwise. SetSelectorPoints undoes that rotation to
 * recover a size and position and writes them back. Every path goes through RotatePoints, which
 * returns the points unchanged when Angle is 0.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using GalriTia.GrfX.Framework.Composition.Interfaces;

namespace GalriTia.GrfX.Framework.Composition
{
    internal static class ProfileEditorCompositionObjectExtensions
    {
        public static IEnumerable<PointF> GetRotatedRectangle(this IProfileEditorCompositionObject compositionObject)
        {
            var rectangle = compositionObject.Rectangle;
            // Corner order is top-left, top-right, bottom-right, bottom-left; GetRectangle in
            // LayerGroup reads exactly four of these.
            var points = new List<PointF>
                {
                    rectangle.Location,
                    new PointF(rectangle.X + rectangle.Width, rectangle.Y),
                    new PointF(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height),
                    new PointF(rectangle.X, rectangle.Y + rectangle.Height)
                };
            return compositionObject.RotatePoints(points, true, null).ToList();
        }

        public static IEnumerable<PointF> GetSelectorPoints(this IProfileEditorCompositionObject compositionObject)
        {
            var rectangle = compositionObject.Rectangle;
            // Handles run clockwise from top-left, alternating corners and edge midpoints.
            // SetSelectorPoints relies on indices 0, 2 and 6 being top-left, top-right and
            // bottom-left.
            var points = new List<PointF>
                {
                    rectangle.Location,
                    new PointF(rectangle.X + rectangle.Width * 0.5f, rectangle.Y),
                    new PointF(rectangle.X + rectangle.Width, rectangle.Y),
                    new PointF(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height * 0.5f),
                    new PointF(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height),
                    new PointF(rectangle.X + rectangle.Width * 0.5f, rectangle.Y + rectangle.Height),
                    new PointF(rectangle.X, rectangle.Y + rectangle.Height),
                    new PointF(rectangle.X, rectangle.Y + rectangle.Height * 0.5f)
                };

            return compositionObject.RotatePoints(points, true, null).ToList();
        }

        public static void SetSelectorPoints(this IProfileEditorCompositionObject compositionObject, IEnumerable<PointF> points)
        {
            // The sequence is materialized because it is enumerated again for rotation and for the
            // Min calls.
            points = points.ToList();
            // Rotating back yields an axis-aligned box; the points are in the order of
            // GetSelectorPoints, so 0, 2 and 6 are top-left, top-right and bottom-left.
            var rotatedPoints = compositionObject.RotatePoints(points, false, null).ToArray();
            // For example, unrotated points (10,20), (60,20) and (10,50) at indices 0, 2 and 6
            // give width 50 and height 30. Any width or height under 1, including a negative one
            // from crossed handles, keeps the current value.
            var width = rotatedPoints[2].X - rotatedPoints[0].X;
            var height = rotatedPoints[6].Y - rotatedPoints[0].Y;
            if (width < 1)
                width = compositionObject.Rectangle.Width;
            if (height < 1)
                height = compositionObject.Rectangle.Height;
            if (compositionObject is Layer)
            {
                var layer = (Layer)compositionObject;
                layer.Size = new SizeF(width, height);
                // A layer's position is the minimum of the handles as given, still rotated, not
                // the unrotated top-left.
                layer.Position = new PointF(points.Min(p => p.X), points.Min(p => p.Y));
            }
            else
                compositionObject.Rectangle = new RectangleF(rotatedPoints[0], new SizeF(width, height));
        }

        public static PointF RotatePoint(this IProfileEditorCompositionObject compositionObject, PointF point)
        {
            // This overload rotates clockwise around the object's Center.
            return compositionObject.RotatePoint(point, true);
        }

        public static PointF RotatePoint(this IProfileEditorCompositionObject compositionObject, PointF point, bool clockwise,
            PointF? center = null)
        {
            IEnumerable<PointF> points = new[] {point};
            points = compositionObject.RotatePoints(points, clockwise, center);
            return points.First();
        }

        public static IEnumerable<PointF> RotatePoints(this IProfileEditorCompositionObject compositionObject, IEnumerable<PointF> points,
            bool clockwise, PointF? center)
        {
            // With Angle 0 the input sequence is returned as is, without being copied or
            // enumerated.
            var angle = compositionObject.Angle;
            if (angle != 0) {
                if (!center.HasValue)
                    center = compositionObject.Center;
                // Counter-clockwise negates the angle. RotateAt takes degrees in y-down
                // coordinates, so 90 degrees about (0,0) sends (1,0) to (0,1).
                var correctAngle = clockwise ? compositionObject.Angle : compositionObject.Angle * -1;
                var matrix = new Matrix();
                matrix.RotateAt(correctAngle, center.Value);
                var pointArray = points.ToArray();
                matrix.TransformPoints(pointArray);
                points = pointArray.ToList();
                matrix.Dispose();
            }
            return points;
        }
    }
}
