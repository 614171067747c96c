using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using GalriTia.Common.Base;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.Framework.Composition.Interfaces;
using GalriTia.GrfX.Framework.UserControls.Resources;

namespace GalriTia.GrfX.Framework.UserControls
{
    /// <summary>
    /// The editor canvas that <see cref="ProfileEditorControl"/> hosts. It draws the profile at its
    /// own coordinates over the host's area with the selection and its handles, selects by clicking,
    /// moves, resizes and rotates the selection with the handles, and places newly added layers.
    /// The rendered profile is kept in a bitmap until the profile changes; the selection is drawn
    /// over it on every paint.
    /// </summary>
    public class ProfileEditorWinFormsControl : Control, INotifyPropertyChanged
    {
        #region Fields

        private const int NoHandle = -1;
        // 0 to 7 are the selector points of GetSelectorPoints.
        private const int RotationHandle = 8;
        private const int MoveHandle = 9;
        private const int HandleSize = 7;
        private const int RotationHandleDistance = 20;
        private static readonly Size PreviewSize = new Size(32, 32);

        private static readonly List<ProfileEditorWinFormsControl> _instances = new List<ProfileEditorWinFormsControl>();

        private readonly ProfileEditorControl _host;
        private readonly Dictionary<IProfileEditorCompositionObject, Bitmap> _compositionObjectPreviews = new Dictionary<IProfileEditorCompositionObject, Bitmap>();
        // Layers the editor has seen in the profile; one that is moved or restored by undo is
        // inserted again, but only an unknown one is a newly added layer.
        private readonly HashSet<Layer> _knownLayers = new HashSet<Layer>();
        private Profile _profile;
        private RendererCache _rendererCache;
        private IProfileEditorCompositionObject _selectedCompositionObject;
        private Bitmap _selectedCompositionObjectPreview;
        private Bitmap _canvas;
        private Popup _expressionPopup;

        private int _dragHandle = NoHandle;
        private Point _dragStart;
        private List<PointF> _dragStartPoints;
        private RectangleF _dragStartRectangle;

        private Layer _addingLayer;
        private LayerAddedToProfileEditorMode _addingMode;
        private Point? _addingOrigin;

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<SelectedCompositionObjectPreviewChangedEventArgs> SelectedCompositionObjectPreviewChanged;

        public event EventHandler<LayerSelectionChangedEventArgs> LayerSelectionChanged;

        #endregion

        #region Constructors

        public ProfileEditorWinFormsControl(ProfileEditorControl host)
        {
            _host = host;
            BackColor = Color.White;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            lock (_instances)
                _instances.Add(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Every editor that is not disposed.
        /// </summary>
        public static IEnumerable<ProfileEditorWinFormsControl> Instances
        {
            get
            {
                lock (_instances)
                    return _instances.ToList();
            }
        }

        public ProfileEditorControl Host
        {
            get { return _host; }
        }

        /// <summary>
        /// Setting a profile gives it the editor context and its renderer cache; the previous
        /// profile's context is disposed.
        /// </summary>
        public Profile Profile
        {
            get { return _profile; }
            set
            {
                if (_profile == value)
                    return;
                DetachProfile();
                _profile = value;
                if (_profile != null)
                {
                    ProfileEditorContext.CreateContext(_profile, this);
                    _rendererCache = _profile.CreateRendererCache();
                    _profile.PropertyObjectChanged += OnProfilePropertyObjectChanged;
                    foreach (var layer in _profile.Layers)
                        _knownLayers.Add(layer);
                    foreach (var compositionObject in _profile.CompositionObjects)
                        UpdatePreview(compositionObject);
                }
                SelectedCompositionObject = null;
                Invalidate();
            }
        }

        public IProfileEditorCompositionObject SelectedCompositionObject
        {
            get { return _selectedCompositionObject; }
            set
            {
                if (_selectedCompositionObject == value)
                    return;
                if (_selectedCompositionObject != null)
                    _selectedCompositionObject.IsSelected = false;
                _selectedCompositionObject = value;
                if (value != null)
                    value.IsSelected = true;
                OnNotifyPropertyChanged("SelectedCompositionObject");
                // The host's property hears of it too, keeping a binding set on it in XAML (which
                // replaces the host's own binding to this control).
                _host.SetCurrentValue(ProfileEditorControl.SelectedCompositionObjectProperty, value);
                var handler = LayerSelectionChanged;
                if (handler != null)
                    handler(this, new LayerSelectionChangedEventArgs(SelectedLayer));
                UpdateSelectedCompositionObjectPreview();
                PositionTextLayerExpressionPopup(true);
                base.Invalidate();
            }
        }

        public Layer SelectedLayer
        {
            get { return _selectedCompositionObject as Layer; }
            set { SelectedCompositionObject = value; }
        }

        /// <summary>
        /// The selected group, or the group of the selected layer.
        /// </summary>
        public LayerGroup SelectedLayerGroup
        {
            get
            {
                var layer = _selectedCompositionObject as Layer;
                return layer != null ? layer.LayerGroup : _selectedCompositionObject as LayerGroup;
            }
        }

        /// <summary>
        /// The preview of the selected object, the same bitmap as its entry in CompositionObjectPreviews.
        /// </summary>
        public Image SelectedCompositionObjectPreview
        {
            get { return _selectedCompositionObjectPreview; }
        }

        /// <summary>
        /// A small preview of every group and layer of the profile, kept for layers removed from it
        /// too (a moved layer is removed and inserted again).
        /// </summary>
        public Dictionary<IProfileEditorCompositionObject, Bitmap> CompositionObjectPreviews
        {
            get { return _compositionObjectPreviews; }
        }

        /// <summary>
        /// True while the selection is moved, resized or rotated with the mouse.
        /// </summary>
        public bool IsSelectedLayerBeingModifiedBySelectors
        {
            get { return _dragHandle != NoHandle; }
        }

        /// <summary>
        /// The profile's renderer cache; it keeps the layers' bitmaps while they are dragged.
        /// </summary>
        public RendererCache RendererCache
        {
            get { return _rendererCache; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Renders the profile again and repaints (the context calls this when a layer changes).
        /// </summary>
        public new void Invalidate()
        {
            DisposeCanvas();
            if (_profile != null)
            {
                var profileSize = _profile.CanvasSize;
                _host.ProfileSize = new System.Windows.Size(profileSize.Width, profileSize.Height);
                // The hosting panel scrolls when the profile is larger than the host.
                var panel = Parent as ScrollableControl;
                if (panel != null)
                    panel.AutoScrollMinSize = Size.Ceiling(profileSize);
            }
            base.Invalidate();
        }

        /// <summary>
        /// Shows the expression button at the top-right corner of the selected text layer, or hides
        /// it when show is false or no text layer is selected.
        /// </summary>
        internal void PositionTextLayerExpressionPopup(bool show)
        {
            var textLayer = SelectedLayer as TextLayer;
            show = show && textLayer != null && textLayer.Profile == _profile && _addingLayer == null;
            if (_expressionPopup == null)
            {
                if (!show)
                    return;
                _expressionPopup = new Popup
                {
                    Child = new ExpressionPopupButton { DataContext = this },
                    PlacementTarget = _host,
                    Placement = PlacementMode.Relative,
                    AllowsTransparency = true,
                    StaysOpen = true
                };
            }
            if (show)
            {
                // The canvas moves inside the hosting panel when that scrolls.
                var topRight = textLayer.GetSelectorPoints().ElementAt(2);
                _expressionPopup.HorizontalOffset = topRight.X + Location.X + HandleSize;
                _expressionPopup.VerticalOffset = topRight.Y + Location.Y;
            }
            _expressionPopup.IsOpen = show;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_canvas == null || _canvas.Size != ClientSize)
                RenderCanvas();
            if (_canvas != null)
                e.Graphics.DrawImageUnscaled(_canvas, 0, 0);
            var selected = _selectedCompositionObject;
            if (_profile != null && selected != null && selected.Profile == _profile)
                DrawSelection(e.Graphics, selected);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (_profile == null)
                return;
            if (_addingLayer != null)
            {
                if (e.Button == MouseButtons.Left && _addingMode == LayerAddedToProfileEditorMode.AddOnDrag)
                {
                    _addingOrigin = e.Location;
                    _addingLayer.LayerState = LayerState.Dragging;
                    _addingLayer.Position = e.Location;
                }
                return;
            }

            var selected = _selectedCompositionObject;
            var handle = selected != null && selected.Profile == _profile ? GetHandleAt(selected, e.Location) : NoHandle;
            if (handle == NoHandle)
            {
                // The topmost layer under the mouse; a click inside the selected group keeps the group.
                IProfileEditorCompositionObject hit = _profile.GetLayers(e.X, e.Y).FirstOrDefault();
                if (hit != null && selected is LayerGroup && ((Layer)hit).LayerGroup == selected)
                    hit = selected;
                SelectedCompositionObject = hit;
                handle = hit != null && hit.AllowTransformation ? MoveHandle : NoHandle;
            }
            if (e.Button != MouseButtons.Left || handle == NoHandle)
                return;

            selected = _selectedCompositionObject;
            _dragHandle = handle;
            _dragStart = e.Location;
            _dragStartPoints = selected.GetSelectorPoints().ToList();
            _dragStartRectangle = selected.Rectangle;
            SelectedLayerGroup.SetDisableReRender(true);
            PositionTextLayerExpressionPopup(false);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            _host.CurrentMouseCoordinates = new System.Windows.Point(e.X, e.Y);
            if (_profile == null)
                return;
            if (_addingLayer != null)
            {
                if (_addingOrigin.HasValue)
                {
                    var origin = _addingOrigin.Value;
                    _addingLayer.Position = new PointF(Math.Min(origin.X, e.X), Math.Min(origin.Y, e.Y));
                    _addingLayer.Size = new SizeF(Math.Max(1, Math.Abs(e.X - origin.X)), Math.Max(1, Math.Abs(e.Y - origin.Y)));
                }
                return;
            }
            if (_dragHandle != NoHandle)
            {
                DragSelection(e.Location);
                return;
            }
            var selected = _selectedCompositionObject;
            Cursor = GetHandleCursor(selected != null && selected.Profile == _profile ? GetHandleAt(selected, e.Location) : NoHandle);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_addingLayer != null)
            {
                if (e.Button == MouseButtons.Left && (_addingMode == LayerAddedToProfileEditorMode.AddOnClick || _addingOrigin.HasValue))
                {
                    if (_addingMode == LayerAddedToProfileEditorMode.AddOnClick)
                        _addingLayer.Position = e.Location;
                    InsertLayer(_addingLayer);
                }
                return;
            }
            if (_dragHandle != NoHandle)
            {
                _dragHandle = NoHandle;
                var layerGroup = SelectedLayerGroup;
                if (layerGroup != null)
                    layerGroup.SetDisableReRender(false);
                Invalidate();
                UpdateSelectedCompositionObjectPreview();
                PositionTextLayerExpressionPopup(true);
            }
            // The host's WPF context menu does not open over the hosted canvas by itself.
            if (e.Button == MouseButtons.Right && _host.ContextMenu != null)
                _host.ContextMenu.IsOpen = true;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            _host.CurrentMouseCoordinates = null;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape && _addingLayer != null)
                CancelAddLayer(_addingLayer);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (_instances)
                    _instances.Remove(this);
                DetachProfile();
                _profile = null;
                if (_expressionPopup != null)
                    _expressionPopup.IsOpen = false;
                DisposeCanvas();
            }
            base.Dispose(disposing);
        }

        private void OnNotifyPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        private void DetachProfile()
        {
            if (_profile == null)
                return;
            _profile.PropertyObjectChanged -= OnProfilePropertyObjectChanged;
            // The renderer gave the layers the editor's context, which goes with the editor.
            foreach (var layer in _profile.Layers)
                layer.RenderContext = null;
            if (_profile.ProfileEditorContext != null)
                _profile.ProfileEditorContext.Dispose();
            foreach (var preview in _compositionObjectPreviews.Values)
                preview.Dispose();
            _compositionObjectPreviews.Clear();
            _selectedCompositionObjectPreview = null;
            _knownLayers.Clear();
            _addingLayer = null;
            _addingOrigin = null;
            _dragHandle = NoHandle;
            _rendererCache = null;
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// A layer inserted that the editor has not seen is a new one: it gets its preview at once
        /// (the layer list's view model reads it) and is placed once the insert is done.
        /// </summary>
        private void OnProfilePropertyObjectChanged(object sender, PropertyObjectChangedEventArgs e)
        {
            var newObjects = e.NewItems != null ? e.NewItems.OfType<IProfileEditorCompositionObject>().ToList() : new List<IProfileEditorCompositionObject>();
            if (e.PropertyName == "ContentLayer" && e.NewValue is Layer)
                newObjects.Add((Layer)e.NewValue);
            foreach (var compositionObject in newObjects)
            {
                if (!_compositionObjectPreviews.ContainsKey(compositionObject))
                    UpdatePreview(compositionObject);
                var layer = compositionObject as Layer;
                if (layer == null || !_knownLayers.Add(layer) || e.PropertyName == "ContentLayer")
                    continue;
                // The add runs after the collection change: the caller selects the new layer, and
                // a cancelled layer is removed from the collection, which is not allowed inside
                // its change notification.
                if (IsHandleCreated)
                    BeginInvoke(new Action<Layer>(AddLayer), layer);
                else
                    AddLayer(layer);
            }
            Invalidate();
            if (!IsSelectedLayerBeingModifiedBySelectors)
            {
                UpdateSelectedCompositionObjectPreview();
                PositionTextLayerExpressionPopup(true);
            }
        }

        private void AddLayer(Layer layer)
        {
            if (_profile == null || layer.Profile != _profile)
                return;
            var eventArgs = new LayerAddedToProfileEditorEventArgs(_host);
            layer.LayerState = LayerState.Added;
            layer.LayerAddedToEditor(this, eventArgs);
            if (eventArgs.Cancel)
            {
                CancelAddLayer(layer);
                return;
            }
            SelectedCompositionObject = layer;
            if (eventArgs.LayerAddedToProfileEditorMode == LayerAddedToProfileEditorMode.AddAtPointOfOrigin)
            {
                InsertLayer(layer);
                return;
            }
            // The layer is placed by a click (at the click) or by a drag (over the dragged box).
            _addingLayer = layer;
            _addingMode = eventArgs.LayerAddedToProfileEditorMode;
            Cursor = eventArgs.InsertCursor == System.Windows.Input.Cursors.IBeam ? Cursors.IBeam : Cursors.Cross;
            PositionTextLayerExpressionPopup(false);
            Focus();
        }

        private void InsertLayer(Layer layer)
        {
            _addingLayer = null;
            _addingOrigin = null;
            Cursor = Cursors.Default;
            layer.LayerState = LayerState.Inserted;
            layer.LayerState = LayerState.Visible;
            UpdateSelectedCompositionObjectPreview();
            PositionTextLayerExpressionPopup(true);
        }

        private void CancelAddLayer(Layer layer)
        {
            _addingLayer = null;
            _addingOrigin = null;
            Cursor = Cursors.Default;
            layer.LayerState = LayerState.Cancelled;
            if (_selectedCompositionObject == layer)
                SelectedCompositionObject = null;
            _knownLayers.Remove(layer);
            layer.LayerGroup.Layers.Remove(layer);
        }

        /// <summary>
        /// Moves (all points by the mouse's offset), resizes (the dragged handle's edges follow the
        /// mouse in the object's unrotated frame) or rotates (the rotation handle points at the
        /// mouse) the selection.
        /// </summary>
        private void DragSelection(Point location)
        {
            var selected = _selectedCompositionObject;
            if (_dragHandle == MoveHandle)
            {
                float offsetX = location.X - _dragStart.X, offsetY = location.Y - _dragStart.Y;
                selected.SetSelectorPoints(_dragStartPoints.Select(p => new PointF(p.X + offsetX, p.Y + offsetY)));
            }
            else if (_dragHandle == RotationHandle)
            {
                var center = selected.Center;
                var angle = (int)Math.Round(Math.Atan2(location.Y - center.Y, location.X - center.X) * 180 / Math.PI) + 90;
                selected.Angle = (angle + 360) % 360;
            }
            else
            {
                var start = _dragStartRectangle;
                var center = new PointF(start.X + start.Width / 2, start.Y + start.Height / 2);
                var mouse = selected.RotatePoint(location, false, center);
                float left = start.Left, top = start.Top, right = start.Right, bottom = start.Bottom;
                if (_dragHandle == 0 || _dragHandle == 6 || _dragHandle == 7)
                    left = mouse.X;
                if (_dragHandle == 2 || _dragHandle == 3 || _dragHandle == 4)
                    right = mouse.X;
                if (_dragHandle == 0 || _dragHandle == 1 || _dragHandle == 2)
                    top = mouse.Y;
                if (_dragHandle == 4 || _dragHandle == 5 || _dragHandle == 6)
                    bottom = mouse.Y;
                var rectangle = RectangleF.FromLTRB(Math.Min(left, right), Math.Min(top, bottom), Math.Max(left, right), Math.Max(top, bottom));
                float middleX = rectangle.X + rectangle.Width * 0.5f, middleY = rectangle.Y + rectangle.Height * 0.5f;
                var points = new[]
                    {
                        rectangle.Location, new PointF(middleX, rectangle.Top), new PointF(rectangle.Right, rectangle.Top),
                        new PointF(rectangle.Right, middleY), new PointF(rectangle.Right, rectangle.Bottom),
                        new PointF(middleX, rectangle.Bottom), new PointF(rectangle.Left, rectangle.Bottom), new PointF(rectangle.Left, middleY)
                    };
                selected.SetSelectorPoints(selected.RotatePoints(points, true, center));
            }
        }

        /// <summary>
        /// The handle under the point: a selector point, the rotation handle (layers only, groups do
        /// not rotate) or the body of the object; none when it cannot be transformed.
        /// </summary>
        private static int GetHandleAt(IProfileEditorCompositionObject compositionObject, Point location)
        {
            if (!compositionObject.AllowTransformation)
                return NoHandle;
            var points = compositionObject.GetSelectorPoints().ToList();
            if (compositionObject is Layer)
                points.Add(GetRotationHandle(compositionObject));
            for (int i = 0; i < points.Count; i++)
                if (Math.Abs(points[i].X - location.X) <= HandleSize / 2 + 1 && Math.Abs(points[i].Y - location.Y) <= HandleSize / 2 + 1)
                    return i;
            return compositionObject.Rectangle.Contains(compositionObject.RotatePoint(location, false)) ? MoveHandle : NoHandle;
        }

        private static PointF GetRotationHandle(IProfileEditorCompositionObject compositionObject)
        {
            var rectangle = compositionObject.Rectangle;
            return compositionObject.RotatePoint(new PointF(rectangle.X + rectangle.Width * 0.5f, rectangle.Y - RotationHandleDistance));
        }

        private static Cursor GetHandleCursor(int handle)
        {
            switch (handle)
            {
                case 0:
                case 4:
                    return Cursors.SizeNWSE;
                case 2:
                case 6:
                    return Cursors.SizeNESW;
                case 1:
                case 5:
                    return Cursors.SizeNS;
                case 3:
                case 7:
                    return Cursors.SizeWE;
                case RotationHandle:
                    return Cursors.Hand;
                case MoveHandle:
                    return Cursors.SizeAll;
                default:
                    return Cursors.Default;
            }
        }

        private void DrawSelection(Graphics graphics, IProfileEditorCompositionObject compositionObject)
        {
            var points = compositionObject.GetSelectorPoints().ToArray();
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (var pen = new Pen(Color.Black) { DashStyle = DashStyle.Dash })
                graphics.DrawPolygon(pen, new[] { points[0], points[2], points[4], points[6] });
            if (!compositionObject.AllowTransformation)
                return;
            if (compositionObject is Layer)
            {
                var rotationHandle = GetRotationHandle(compositionObject);
                graphics.DrawLine(Pens.Black, points[1], rotationHandle);
                var bounds = new RectangleF(rotationHandle.X - HandleSize / 2f, rotationHandle.Y - HandleSize / 2f, HandleSize, HandleSize);
                graphics.FillEllipse(Brushes.White, bounds);
                graphics.DrawEllipse(Pens.Black, bounds);
            }
            foreach (var point in points)
            {
                var bounds = new RectangleF(point.X - HandleSize / 2f, point.Y - HandleSize / 2f, HandleSize, HandleSize);
                graphics.FillRectangle(Brushes.White, bounds);
                graphics.DrawRectangle(Pens.Black, bounds.X, bounds.Y, bounds.Width, bounds.Height);
            }
        }

        /// <summary>
        /// Renders the profile over the canvas's background at the control's size, its last group
        /// and last layer at the bottom.
        /// </summary>
        private void RenderCanvas()
        {
            DisposeCanvas();
            if (ClientSize.Width <= 0 || ClientSize.Height <= 0)
                return;
            _canvas = new Bitmap(ClientSize.Width, ClientSize.Height, PixelFormat.Format32bppPArgb);
            using (var graphics = Graphics.FromImage(_canvas))
            {
                if (Renderer.Background != null)
                    using (var brush = new TextureBrush(Renderer.Background))
                        graphics.FillRectangle(brush, 0, 0, _canvas.Width, _canvas.Height);
                else
                    graphics.Clear(BackColor);
                if (_profile == null)
                    return;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                var renderables = _profile.Layers.Reverse().Cast<IRenderable>().ToList();
                using (var renderer = new Renderer(_profile.ProfileEditorContext, renderables, _rendererCache))
                    renderer.RenderToGraphics(graphics);
            }
        }

        private void DisposeCanvas()
        {
            if (_canvas != null)
                _canvas.Dispose();
            _canvas = null;
        }

        private Bitmap UpdatePreview(IProfileEditorCompositionObject compositionObject)
        {
            var layerGroup = compositionObject as LayerGroup;
            IEnumerable<IRenderable> renderables = layerGroup != null
                ? layerGroup.FlattedLayers.Reverse().Cast<IRenderable>().ToList()
                : new IRenderable[] { (Layer)compositionObject };
            Bitmap preview;
            using (var renderer = new Renderer(_profile.ProfileEditorContext, null, _rendererCache))
                preview = renderer.RenderPreview(renderables, PreviewSize);
            Bitmap previous;
            if (_compositionObjectPreviews.TryGetValue(compositionObject, out previous))
                previous.Dispose();
            _compositionObjectPreviews[compositionObject] = preview;
            return preview;
        }

        /// <summary>
        /// Renders the selected object's preview again and announces it.
        /// </summary>
        private void UpdateSelectedCompositionObjectPreview()
        {
            var selected = _selectedCompositionObject;
            if (_profile == null || selected == null || selected.Profile != _profile)
            {
                _selectedCompositionObjectPreview = null;
                return;
            }
            _selectedCompositionObjectPreview = UpdatePreview(selected);
            var handler = SelectedCompositionObjectPreviewChanged;
            if (handler != null)
                handler(this, new SelectedCompositionObjectPreviewChangedEventArgs(selected, _selectedCompositionObjectPreview));
        }

        #endregion
    }
}
