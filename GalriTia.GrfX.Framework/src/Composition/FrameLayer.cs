/*
 * Draws a solid frame around an inner box and places the batch image in that box. The inner box is
 * the layer inset by Thickness. With KeepRatio it is further shrunk to a centred box from
 * CalculateSizeWithRatio, and the image is resized in Cut mode; otherwise the image is stretched.
 * The four bars around the box are painted with Brush, and the top and bottom bars host text-only
 * placeholders. When added in the editor, the layer is refused if the profile already holds more
 * than one BatchImageReplacementLayer. Otherwise the group offset is pushed into the other layers'
 * positions.
 */
using System.Drawing;
using System.Linq;
using GalriTia.Common.Extensions;
using GalriTia.GrfX.Framework.UserControls;
using System.Xml.Serialization;

namespace GalriTia.GrfX.Framework.Composition
{
    /// <summary>
    /// Both placeholders accept only exactly TextLayer and become available once their rectangle
    /// reaches 25 by 25.
    /// </summary>
    [PlaceholderDefinition(PlaceholderTop, 25, 25, typeof(TextLayer))]
    [PlaceholderDefinition(PlaceholderBottom, 25, 25, typeof(TextLayer))]
    [XmlType("FrameLayer")]
    public class FrameLayer : BatchImageReplacementLayer
    {
        #region properties

        [XmlElement("Thickness")]
        public Thickness Thickness
        {
            get { return GetProperty<Thickness>("Thickness"); }
            set { SetProperty(value, "Thickness"); }
        }

        [XmlElement("Brush")]
        public XBrush Brush
        {
            get { return GetProperty<XBrush>("Brush"); }
            set { SetProperty(value, "Brush"); }
        }

        [XmlAttribute("KeepRatio")]
        public bool KeepRatio
        {
            get { return GetProperty<bool>("KeepRatio"); }
            set { SetProperty(value, "KeepRatio"); }
        }

        #endregion

        #region public methods

        public FrameLayer()
        {
            // The defaults give a 100 by 100 rectangle in percent size modes, with a navy brush,
            // zero thickness and the ratio not kept.
            InitializeProperty(() => Thickness, new Thickness());
            InitializeProperty(() => Rectangle, new RectangleF(0f, 0f, 100f, 100f));
            InitializeProperty(() => WidthSizeMode, LayerSizeMode.Percent);
            InitializeProperty(() => HeightSizeMode, LayerSizeMode.Percent);
            InitializeProperty(() => Brush, new XBrush(Color.Navy));
            InitializeProperty(() => KeepRatio, false);
        }

        public const string PlaceholderTop = "Top";

        public const string PlaceholderBottom = "Bottom";

        #endregion

        #region Layer implementation

        /// <summary>
        /// Limit to one
        /// </summary>
        protected override void OnLayerAddedToEditor(object sender, LayerAddedToProfileEditorEventArgs eventArgs)
        {
            // Counts every BatchImageReplacementLayer in the whole profile, not just this group.
            // With more than one, the add is cancelled before any offset is moved.
            var frameLayerCount = Profile.Layers.OfType<BatchImageReplacementLayer>().Count();
            if (frameLayerCount > 1)
            {
                eventArgs.Cancel = true;
                return;
            }
            eventArgs.LayerAddedToProfileEditorMode = LayerAddedToProfileEditorMode.AddAtPointOfOrigin;

            // move all layers by its offset
            var layerGroupOffset = LayerGroup.Settings.Offset;
            // Zeroing the group offset and adding it to each sibling's position keeps siblings
            // where they were on screen while the frame starts at the origin. For example, an
            // offset of (10,20) moves a layer at (5,5) to (15,25).
            LayerGroup.Settings.Offset = Point.Empty;
            var otherLayers = LayerGroup.Layers.Where(l => l != this);
            foreach (var layer in otherLayers)
            {
                var position = layer.Position;
                layer.Position = new PointF(position.X + layerGroupOffset.X, position.Y + layerGroupOffset.Y);
            }
        }

        protected override bool OnGetAllowTransformation()
        {
            return false;
        }

        protected override BitmapResizeMode OnGetResizeMode()
        {
            // KeepRatio picks Cut, which preserves the image's ratio; otherwise Stretch fills the
            // box and distorts.
            return KeepRatio ? BitmapResizeMode.Cut : BitmapResizeMode.Stretch;
        }

        protected override RectangleF OnGetReplacementRectangle()
        {
            var size = Size;
            var thickness = Thickness;
            // Example: size 200x100 and a thickness of 10 on every side give the box
            // (10,10,180,80).
            var replacementRectangle = new RectangleF(thickness.Left, thickness.Top, size.Width - thickness.Left - thickness.Right,
                size.Height - thickness.Top - thickness.Bottom);

            if (OnGetResizeMode() == BitmapResizeMode.Cut)
            {
                // The cut box is centred in the inset box. For example, inset (10,10,180,80) and a
                // cut size of 160x80 give x = 10+90-80 = 20 and y = 10+40-40 = 10.
                var cutSize = Size.CalculateSizeWithRatio(replacementRectangle.Size, false);
                replacementRectangle = new RectangleF(
                    replacementRectangle.X + replacementRectangle.Width / 2f - cutSize.Width / 2f,
                    replacementRectangle.Y + replacementRectangle.Height / 2f - cutSize.Height / 2f, cutSize.Width,
                    cutSize.Height);
            }

            return replacementRectangle;
        }

        protected override void OnRender(Graphics graphics)
        {
            var frameRectangles = GetFrameRectangles();
            // Each bar is outlined with a pen from the same brush and then filled.
            using (var pen = new Pen(Brush.Brush))
                graphics.DrawRectangles(pen, frameRectangles);
            graphics.FillRectangles(Brush.Brush, frameRectangles);
        }

        protected override void OnUpdatePlaceholder(Placeholder placeholder)
        {
            var frameRectangles = GetFrameRectangles();
            // Index 1 is the top bar and index 3 the bottom bar in GetFrameRectangles' order.
            if (placeholder.Id == PlaceholderTop)
                placeholder.Rectangle = frameRectangles[1];
            else if (placeholder.Id == PlaceholderBottom)
                placeholder.Rectangle = frameRectangles[3];
        }

        private RectangleF[] GetFrameRectangles()
        {
            var size = Size;
            var rectangle = OnGetReplacementRectangle();
            // The order is left, top, right, bottom. Top and bottom span the full width, and left
            // and right only the box height. For example, size 200x100 and box (10,10,180,80) give
            // (0,10,10,80), (0,0,200,10), (190,10,10,80) and (0,90,200,10).
            return new[]
                {
                    new RectangleF(0f, rectangle.Y, rectangle.X, rectangle.Height),
                    new RectangleF(0f, 0f, size.Width, rectangle.Y),
                    new RectangleF(rectangle.X + rectangle.Width, rectangle.Y, size.Width - rectangle.X - rectangle.Width, rectangle.Height),
                    new RectangleF(0f, rectangle.Y + rectangle.Height, size.Width, size.Height - rectangle.Y - rectangle.Height)
                };
        }

        #endregion
    }
}
