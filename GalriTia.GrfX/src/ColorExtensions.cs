/*
 * Converts colours and gradient brushes between GDI+ (System.Drawing) and WPF
 * (System.Windows.Media), and turns a GDI colour into colon-separated text and back. ToColorString
 * and ToColor read and write the same two text formats. The two GDI-to-WPF brush methods copy a
 * brush's interpolation colours and positions into WPF gradient stops. The two WPF-to-GDI methods
 * go through ToColorBlend, which sorts, clamps and pads the WPF stops into a blend running from 0
 * to 1, and reverses it for radial brushes.
 */
namespace GalriTia.GrfX
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Drawing.Drawing2D;
    using System.Windows;
    using System.Windows.Media;
    using System.Drawing;
    using Color = System.Drawing.Color;

    public static class ColorExtensions
    {
        /// <summary>
        /// Member names are written as the first field of a colour string, so renaming one breaks
        /// strings already stored.
        /// </summary>
        private enum ColorFormat { NamedColor, ArgbColor };

        // Convert a System.Drawing.Color to a string.
        public static string ToColorString(this Color color)
        {
            // A named colour keeps its name, e.g. "NamedColor:Red"; any other colour is written as
            // alpha, red, green and blue in that order, e.g. "ArgbColor:255:10:20:30".
            if (color.IsNamedColor)
            {
                return string.Format("{0}:{1}", ColorFormat.NamedColor, color.Name);
            }
            else
            {
                return string.Format("{0}:{1}:{2}:{3}:{4}",
                ColorFormat.ArgbColor, color.A, color.R, color.G, color.B);
            }
        }

        // Convert a string to a System.Drawing.Color.
        public static Color ToColor(this string colorString)
        {
            // Missing fields throw IndexOutOfRangeException, and a channel above 255 makes
            // byte.Parse throw.
            string[] fields = colorString.Split(':');
            // Parsing ignores case, so "argbcolor" is accepted; an unknown name throws
            // ArgumentException, while a numeric first field such as "0" maps to NamedColor.
            ColorFormat format =
                (ColorFormat)Enum.Parse(typeof(ColorFormat), fields[0], true);
            switch (format)
            {
                case ColorFormat.NamedColor:
                    return Color.FromName(fields[1]);
                case ColorFormat.ArgbColor:
                    return Color.FromArgb(
                        byte.Parse(fields[1]),
                        byte.Parse(fields[2]),
                        byte.Parse(fields[3]),
                        byte.Parse(fields[4])
                        );
            }
            // Reached only when the first field is a number that matches no member, such as "7:x".
            return Color.Empty;
        }

        //Convert a media color to System.Drawing.Color. Both helps us to create colors in System.Windows and use them to draw directly onto a GDI bitmap.
        public static System.Drawing.Color ToGDIColor(this System.Windows.Media.Color color)
        {
            // Channels are copied one to one and the result is never a named colour, so a named
            // colour sent to WPF and back is written by ToColorString in the ArgbColor form.
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        // Convert a System.Drawing.Color to System.Windows.Media.Color.
        public static System.Windows.Media.Color ToWPFColor(this System.Drawing.Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        // Convert a System.Drawing.LinearGradientBrush to System.Windows.Media.LinearGradientBrush.
        public static System.Windows.Media.LinearGradientBrush ToWPFLinearGradientBrush(this System.Drawing.Drawing2D.LinearGradientBrush linearGradientBrush, double angle)
        {
            System.Windows.Media.LinearGradientBrush wpfLinearGradientBrush = new System.Windows.Media.LinearGradientBrush();
            // RotateTransform's centre defaults to 0,0, so the gradient turns about the brush's
            // coordinate origin; the default start and end points are left as they are.
            wpfLinearGradientBrush.Transform = new System.Windows.Media.RotateTransform(angle);

            // Colors and Positions are read at the same index, so the blend must hold as many
            // positions as colours.
            for (int i = 0; i < linearGradientBrush.InterpolationColors.Colors.Length; ++i)
            {
                System.Windows.Media.Color color = ColorExtensions.ToWPFColor(linearGradientBrush.InterpolationColors.Colors[i]);
                wpfLinearGradientBrush.GradientStops.Add(new System.Windows.Media.GradientStop(color, linearGradientBrush.InterpolationColors.Positions[i]));
            }

            return wpfLinearGradientBrush;
        }

        // Convert a System.Drawing.PathGradientBrush to System.Windows.Media.RadialGradientBrush.
        public static System.Windows.Media.RadialGradientBrush ToRadialGradientBrush(this System.Drawing.Drawing2D.PathGradientBrush pathGradientBrush)
        {
            System.Windows.Media.RadialGradientBrush radialGradientBrush = new System.Windows.Media.RadialGradientBrush();

            // Blend positions become stop offsets unchanged; the brush's centre, origin and radii
            // keep their WPF defaults.
            for (int i = 0; i < pathGradientBrush.InterpolationColors.Colors.Length; ++i)
            {
                System.Windows.Media.Color color = ColorExtensions.ToWPFColor(pathGradientBrush.InterpolationColors.Colors[i]);
                radialGradientBrush.GradientStops.Add(new System.Windows.Media.GradientStop(color, pathGradientBrush.InterpolationColors.Positions[i]));
            }
            return radialGradientBrush;
        }

        // Convert a System.Windows.Media.LinearGradientBrush to a System.Drawing.Drawing2D.LinearGradientBrush over bounds at angle.
        public static System.Drawing.Drawing2D.LinearGradientBrush ToGDILinearGradientBrush(this System.Windows.Media.LinearGradientBrush linearGradientBrush, RectangleF bounds, float angle)
        {
            // fromEdge is false, so stop offsets map straight onto blend positions.
            ColorBlend colorBlend = ToColorBlend(linearGradientBrush.GradientStops, false);
            // The end colours only satisfy the constructor; setting InterpolationColors on the
            // next line replaces this two-colour gradient with the full blend.
            System.Drawing.Drawing2D.LinearGradientBrush gdiLinearGradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(bounds, colorBlend.Colors[0], colorBlend.Colors[colorBlend.Colors.Length - 1], angle, true);
            gdiLinearGradientBrush.InterpolationColors = colorBlend;
            return gdiLinearGradientBrush;
        }

        // Convert a System.Windows.Media.RadialGradientBrush to a System.Drawing.Drawing2D.PathGradientBrush over the ellipse in bounds.
        public static PathGradientBrush ToPathGradientBrush(this System.Windows.Media.RadialGradientBrush radialGradientBrush, RectangleF bounds)
        {
            // The path is disposed on leaving this block; the returned brush is not, so the caller
            // must dispose it.
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddEllipse(bounds);
                PathGradientBrush pathGradientBrush = new PathGradientBrush(path);
                // GradientOrigin is read as a fraction of the bounds: with bounds at 10,20 sized
                // 100 by 50 and an origin of 0.5,0.5, the centre is 60,45.
                pathGradientBrush.CenterPoint = new PointF(bounds.X + bounds.Width * (float)radialGradientBrush.GradientOrigin.X, bounds.Y + bounds.Height * (float)radialGradientBrush.GradientOrigin.Y);
                // GDI+ path positions run from the edge (0) to the centre (1), WPF offsets the other way.
                pathGradientBrush.InterpolationColors = ToColorBlend(radialGradientBrush.GradientStops, true);
                return pathGradientBrush;
            }
        }

        // The stops sorted by offset as a blend from 0 to 1; the end colours are held out to 0 and 1.
        private static ColorBlend ToColorBlend(GradientStopCollection gradientStops, bool fromEdge)
        {
            // OrderBy is stable, so stops with equal offsets keep their collection order. An empty
            // collection makes positions[0] below throw ArgumentOutOfRangeException.
            List<GradientStop> stops = gradientStops.OrderBy(OrderGradientStopByOffset).ToList();
            List<Color> colors = stops.Select(s => s.Color.ToGDIColor()).ToList();
            // Offsets outside the range are clamped, so -0.5 becomes 0 and 1.5 becomes 1.
            List<float> positions = stops.Select(s => (float)Math.Max(0d, Math.Min(1d, s.Offset))).ToList();
            // GDI+ rejects a blend whose positions do not start at 0 and end at 1, so the first
            // and last colours are repeated out to the ends. For example, red at 0.2 and blue at
            // 0.7 give red, red, blue, blue at 0, 0.2, 0.7, 1.
            if (positions[0] > 0f)
            {
                colors.Insert(0, colors[0]);
                positions.Insert(0, 0f);
            }
            if (positions[positions.Count - 1] < 1f)
            {
                colors.Add(colors[colors.Count - 1]);
                positions.Add(1f);
            }
            // Both lists are reversed and each position is mirrored, which keeps the positions
            // ascending: the example above becomes blue, blue, red, red at 0, 0.3, 0.8, 1.
            if (fromEdge)
            {
                colors.Reverse();
                positions = positions.Select(p => 1f - p).Reverse().ToList();
            }
            return new ColorBlend { Colors = colors.ToArray(), Positions = positions.ToArray() };
        }

        // Key used to order gradient stops by their offset.
        private static double OrderGradientStopByOffset(GradientStop gradientStop)
        {
            // Used as the OrderBy key in ToColorBlend.
            return gradientStop.Offset;
        }
    }
}
