/*
 * Keeps one brush in two forms, GDI+ and WPF, together with a color, a brush type (solid, linear
 * or radial), an angle and an observable list of gradient stops, all held in the PropertyObject
 * property store. Both brush forms are set through SetBrush, which checks the concrete brush
 * class, fills in the other form and BrushType without notification, and then raises change
 * notifications. OnPropertySet handles each property change and then calls InvalidateBrush. The
 * size follows the parent renderable: reading Brush copies the renderable's size, and a new size
 * rebuilds gradient brushes from the WPF form. A native brush pointer is created on first use by
 * NativeBrush, and Dispose releases it along with the GDI+ brushes.
 */
namespace GalriTia.GrfX.Framework.Composition {
    [System.Xml.Serialization.XmlType("Brush")]
    public partial class XBrush : GalriTia.Common.Base.PropertyObject, System.IDisposable {
        /// <summary>
        /// Pinning handle for the native invalidate callback; ReleaseResources frees it only when
        /// the delegate field is set and the handle is allocated.
        /// </summary>
        private System.Runtime.InteropServices.GCHandle _invalidateBrushFromNativeDelegateHandle;
        private InvalidateBrushFromNativeDelegate _invalidateBrushFromNativeDelegate;
        /// <summary>
        /// Native brush pointer, filled on the first read of NativeBrush; ReleaseResources releases
        /// it, deletes it and sets it back to null.
        /// </summary>
        private unsafe NativeXBrush* _nativeXBrush;
        /// <summary>
        /// Bounds size for converting WPF linear gradients to GDI+; CreateNativeBrush(size) and the
        /// private Size setter write it.
        /// </summary>
        private System.Drawing.SizeF _size;
        /// <summary>
        /// Solid fallback that the Brush getter returns when gradients are not licensed; it is kept
        /// so the next read and ReleaseResources can dispose it.
        /// </summary>
        private System.Drawing.Brush _cachedBrush;

        /// <summary>
        /// A solid brush always counts as licensed; linear and radial brushes count only when the
        /// license info enables the Gradients feature.
        /// </summary>
        private bool IsBrushTypeLicensed {
            get {
                return this.BrushType == BrushType.Solid
                    || GalriTia.Common.Base.Singleton<GalriTia.GrfX.Helpers.LicenseHelper>.Instance.LicenseInfo.IsFeatureEnabled(GalriTia.GrfX.Helpers.GrfXLicenseFeatures.Gradients);
            }
        }

        /// <summary>
        /// Every constructor calls this first, because the setters and OnPropertySet read these
        /// keys, for example GradientStops.Count; GradientStops starts as an empty collection, not
        /// null.
        /// </summary>
        private unsafe void Init() {
            base.InitializeProperty<System.Drawing.Brush>("Brush");
            base.InitializeProperty<System.Windows.Media.Brush>("SystemWindowsMediaBrush");
            base.InitializeProperty<BrushType>("BrushType");
            base.InitializeProperty<System.Drawing.Color>("Color");
            base.InitializeProperty<double>("Angle");
            base.InitializeProperty("GradientStops", new System.Collections.ObjectModel.ObservableCollection<XGradientStop>());
            _nativeXBrush = null;
        }

        protected void Invalidate() {
            InvalidateBrush();
        }

        /// <summary>
        /// Runs for each property set through the base store; whichever branch is taken,
        /// InvalidateBrush is called at the end.
        /// </summary>
        protected override void OnPropertySet(string propertyName, object oldValue, object newValue) {
            if (propertyName == "BrushType") {
                BrushType brushType = (BrushType)newValue;
                switch (brushType) {
                    case BrushType.Linear:
                    case BrushType.Radial:
                        // Gives a new gradient two end stops when it has none; for example,
                        // switching a red solid brush to Linear adds red at offset 0 and white at
                        // offset 1.
                        if (GradientStops.Count == 0) {
                            GradientStops.Add(new XGradientStop(ColorExtensions.ToWPFColor(Color), 0d));
                            GradientStops.Add(new XGradientStop(System.Windows.Media.Colors.White, 1d));
                        }
                        break;
                    case BrushType.Solid:
                        if (GradientStops.Count > 0) {
                            // Only a stop whose offset is exactly 0 is used; if there is none, the
                            // solid brush takes the stored Color instead.
                            XGradientStop startStop = null;
                            foreach (XGradientStop stop in GradientStops) {
                                if (stop.Offset == 0d) {
                                    startStop = stop;
                                    break;
                                }
                            }
                            SetBrush(new System.Drawing.SolidBrush(startStop != null ? ColorExtensions.ToGDIColor(startStop.Color) : Color));
                        } else {
                            SetBrush(new System.Drawing.SolidBrush(Color));
                        }
                        break;
                }
            } else if (propertyName == "Brush") {
                // Rebuilds the WPF form and BrushType from the new GDI+ brush.
                SetBrush((System.Drawing.Brush)newValue);
            } else if (propertyName == "SystemWindowsMediaBrush") {
                SetBrush((System.Windows.Media.Brush)newValue);
            } else if (propertyName == "Color") {
                // For gradient types a Color change does not rebuild the brush; it only raises the
                // two WPF notifications below.
                if (this.BrushType == BrushType.Solid) {
                    SetBrush(new System.Drawing.SolidBrush((System.Drawing.Color)newValue));
                }
                this.OnNotifyPropertyChanged("SystemWindowsMediaColor");
                this.OnNotifyPropertyChanged("SystemWindowsMediaBrush");
            }
            // Also reached for properties with no branch above, such as Angle and GradientStops.
            InvalidateBrush();
        }

        /// <summary>
        /// A new stop at offset exactly 0 or exactly 1 replaces any other stop at that same end;
        /// for example, with stops at 0, 0.5 and 1, adding another stop at 1 removes the old stop
        /// at 1 and leaves 0, 0.5 and the new stop.
        /// </summary>
        protected override void OnCollectionChanged(string propertyName, System.Collections.Specialized.INotifyCollectionChanged collection, GalriTia.Common.Base.PropertyObjectChangedEventArgs eventArgs) {
            if (eventArgs != null && eventArgs.NewItems != null && eventArgs.NewItems.Count > 0) {
                foreach (XGradientStop newStop in System.Linq.Enumerable.Cast<XGradientStop>(eventArgs.NewItems)) {
                    // Loops over a ToList snapshot, because Remove changes GradientStops while the
                    // loop runs.
                    foreach (XGradientStop existingStop in System.Linq.Enumerable.ToList(GradientStops)) {
                        // Skips the new stop itself, which is already in the collection when this
                        // runs.
                        if (!object.ReferenceEquals(existingStop, newStop)) {
                            if (newStop.Offset == 0d && existingStop.Offset == 0d || newStop.Offset == 1d && existingStop.Offset == 1d) {
                                GradientStops.Remove(existingStop);
                            }
                        }
                    }
                }
            }
            InvalidateBrush();
            // Cancel is true for every action other than Remove while the collection holds two or
            // fewer stops; for a Remove it is always false.
            eventArgs.Cancel = eventArgs.NotifyCollectionChangedEventArgs.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Remove && GradientStops.Count <= 2;
        }

        protected override unsafe void OnCloning(GalriTia.Common.Base.PropertyObject cloningObject) {
            XBrush clone = cloningObject as XBrush;
            // The clone must not share or later free the original's native brush (adding the stops
            // below invalidates the clone's brush). A new one is made when its NativeBrush is first read.
            clone._invalidateBrushFromNativeDelegate = null;
            clone._nativeXBrush = null;
            clone._size = System.Drawing.SizeF.Empty;
            // The clone gets a copy of each stop rather than the original stop objects.
            foreach (XGradientStop stop in GradientStops) {
                clone.GradientStops.Add((XGradientStop)stop.Clone());
            }
        }

        /// <summary>
        /// The runtime WPF class picks the branch. Any other brush class, or null, changes no
        /// stored value, but all three notifications are still raised.
        /// </summary>
        protected void SetBrush(System.Windows.Media.Brush brush) {
            System.Windows.Media.SolidColorBrush solidColorBrush = brush as System.Windows.Media.SolidColorBrush;
            System.Windows.Media.LinearGradientBrush linearGradientBrush = brush as System.Windows.Media.LinearGradientBrush;
            System.Windows.Media.RadialGradientBrush radialGradientBrush = brush as System.Windows.Media.RadialGradientBrush;
            if (solidColorBrush != null) {
                SetSolidBrush(solidColorBrush);
            } else if (linearGradientBrush != null) {
                SetLinearBrush(linearGradientBrush);
            } else if (radialGradientBrush != null) {
                SetRadialBrush(radialGradientBrush);
            }
            this.OnNotifyPropertyChanged("Brush");
            this.OnNotifyPropertyChanged("SystemWindowsMediaBrush");
            this.OnNotifyPropertyChanged("BrushType");
        }

        /// <summary>
        /// A GDI+ PathGradientBrush is treated as radial. Unlike the WPF overload, this one raises
        /// only the "Brush" notification.
        /// </summary>
        protected void SetBrush(System.Drawing.Brush brush) {
            System.Drawing.SolidBrush solidBrush = brush as System.Drawing.SolidBrush;
            System.Drawing.Drawing2D.LinearGradientBrush linearGradientBrush = brush as System.Drawing.Drawing2D.LinearGradientBrush;
            System.Drawing.Drawing2D.PathGradientBrush radialGradientBrush = brush as System.Drawing.Drawing2D.PathGradientBrush;
            if (solidBrush != null) {
                SetSolidBrush(solidBrush);
            } else if (linearGradientBrush != null) {
                SetLinearBrush(linearGradientBrush);
            } else if (radialGradientBrush != null) {
                SetRadialBrush(radialGradientBrush);
            }
            this.OnNotifyPropertyChanged("Brush");
        }

        /// <summary>
        /// Only Color and BrushType are written here; the stored Brush and SystemWindowsMediaBrush
        /// values are left as they were.
        /// </summary>
        protected void SetSolidBrush(System.Windows.Media.SolidColorBrush solidColorBrush) {
            base.SetProperty("Color", ColorExtensions.ToGDIColor(solidColorBrush.Color), GalriTia.Common.Base.PropertyObjectChangedNotificationLevel.None);
            base.SetProperty("BrushType", BrushType.Solid);
        }

        /// <summary>
        /// Writes all three stored forms quietly and sets BrushType last with the default
        /// notification level.
        /// </summary>
        protected void SetSolidBrush(System.Drawing.SolidBrush solidBrush) {
            base.SetProperty("Color", solidBrush.Color, GalriTia.Common.Base.PropertyObjectChangedNotificationLevel.None);
            base.SetProperty("Brush", solidBrush, GalriTia.Common.Base.PropertyObjectChangedNotificationLevel.None);
            base.SetProperty("SystemWindowsMediaBrush", new System.Windows.Media.SolidColorBrush(ColorExtensions.ToWPFColor(solidBrush.Color)), GalriTia.Common.Base.PropertyObjectChangedNotificationLevel.None);
            base.SetProperty("BrushType", BrushType.Solid);
        }

        protected void SetLinearBrush(System.Drawing.Drawing2D.LinearGradientBrush linearGradientBrush) {
            base.SetProperty("Brush", linearGradientBrush, GalriTia.Common.Base.PropertyObjectChangedNotificationLevel.None);
            // The WPF form is built from the GDI+ brush and the current Angle.
            base.SetProperty("SystemWindowsMediaBrush", ColorExtensions.ToWPFLinearGradientBrush(linearGradientBrush, Angle), GalriTia.Common.Base.PropertyObjectChangedNotificationLevel.None);
            base.SetProperty("BrushType", BrushType.Linear);
        }

        protected void SetLinearBrush(System.Windows.Media.LinearGradientBrush linearGradientBrush) {
            // Uses the stored _size when there is a renderable, which can still be empty before a
            // size has been read; with no renderable the bounds are 100 by 100.
            if (Renderable != null) {
                System.Drawing.RectangleF bounds = new System.Drawing.RectangleF(new System.Drawing.PointF(0f, 0f), _size);
                base.SetProperty("Brush", ColorExtensions.ToGDILinearGradientBrush(linearGradientBrush, bounds, (float)Angle), GalriTia.Common.Base.PropertyObjectChangedNotificationLevel.None);
            } else {
                System.Drawing.RectangleF defaultBounds = new System.Drawing.RectangleF(0f, 0f, 100f, 100f);
                base.SetProperty("Brush", ColorExtensions.ToGDILinearGradientBrush(linearGradientBrush, defaultBounds, (float)Angle), GalriTia.Common.Base.PropertyObjectChangedNotificationLevel.None);
            }
            base.SetProperty("SystemWindowsMediaBrush", linearGradientBrush, GalriTia.Common.Base.PropertyObjectChangedNotificationLevel.None);
            base.SetProperty("BrushType", BrushType.Linear);
        }

        protected void SetRadialBrush(System.Drawing.Drawing2D.PathGradientBrush radialGradientBrush) {
            base.SetProperty("Brush", radialGradientBrush, GalriTia.Common.Base.PropertyObjectChangedNotificationLevel.None);
            base.SetProperty("SystemWindowsMediaBrush", ColorExtensions.ToRadialGradientBrush(radialGradientBrush), GalriTia.Common.Base.PropertyObjectChangedNotificationLevel.None);
            base.SetProperty("BrushType", BrushType.Radial);
        }

        protected void SetRadialBrush(System.Windows.Media.RadialGradientBrush radialGradientBrush) {
            if (Renderable != null) {
                // Unlike the linear case, this reads the renderable's rectangle size directly
                // instead of _size.
                System.Drawing.SizeF renderableSize = Renderable.Rectangle.Size;
                System.Drawing.RectangleF bounds = new System.Drawing.RectangleF(new System.Drawing.PointF(0f, 0f), renderableSize);
                base.SetProperty("Brush", ColorExtensions.ToPathGradientBrush(radialGradientBrush, bounds), GalriTia.Common.Base.PropertyObjectChangedNotificationLevel.None);
            } else {
                System.Drawing.RectangleF defaultBounds = new System.Drawing.RectangleF(0f, 0f, 100f, 100f);
                base.SetProperty("Brush", ColorExtensions.ToPathGradientBrush(radialGradientBrush, defaultBounds), GalriTia.Common.Base.PropertyObjectChangedNotificationLevel.None);
            }
            base.SetProperty("SystemWindowsMediaBrush", radialGradientBrush, GalriTia.Common.Base.PropertyObjectChangedNotificationLevel.None);
            base.SetProperty("BrushType", BrushType.Radial);
        }

        /// <summary>
        /// Same value as the Size getter; visible only inside the assembly.
        /// </summary>
        internal System.Drawing.SizeF DesiredSize {
            get {
                return _size;
            }
        }

        /// <summary>
        /// The color is converted to GDI+ and passed through SetBrush, so Color, both brush forms
        /// and the Solid type are all set.
        /// </summary>
        public XBrush(System.Windows.Media.Color color) {
            Init();
            SetBrush(new System.Drawing.SolidBrush(ColorExtensions.ToGDIColor(color)));
        }

        /// <summary>
        /// Goes through the Color setter and OnPropertySet, which builds a solid brush only if
        /// BrushType reads Solid after Init.
        /// </summary>
        public XBrush(System.Drawing.Color color) {
            Init();
            Color = color;
        }

        /// <summary>
        /// A WPF brush class that SetBrush does not recognise leaves the type and brushes at their
        /// Init values.
        /// </summary>
        public XBrush(System.Windows.Media.Brush brush) {
            Init();
            SetBrush(brush);
        }

        /// <summary>
        /// The Brush setter reaches OnPropertySet, which passes the brush on to SetBrush.
        /// </summary>
        public XBrush(System.Drawing.Brush brush) {
            Init();
            Brush = brush;
        }

        public XBrush() {
            Init();
        }

        /// <summary>
        /// Frees the callback handle, releases and then deletes the native brush, and disposes both
        /// the stored GDI+ brush (read through the public getter) and the cached fallback.
        /// </summary>
        private unsafe void ReleaseResources() {
            if (_invalidateBrushFromNativeDelegate != null && _invalidateBrushFromNativeDelegateHandle.IsAllocated) {
                _invalidateBrushFromNativeDelegateHandle.Free();
            }
            NativeXBrush* nativeXBrush = _nativeXBrush;
            if (nativeXBrush != null) {
                NativeBrushInterop.ReleaseBrush(nativeXBrush);
                NativeBrushInterop.DeleteBrush(nativeXBrush);
                _nativeXBrush = null;
            }
            if (Brush != null) {
                System.IDisposable brush = Brush;
                if (brush != null) {
                    brush.Dispose();
                }
            }
            if (_cachedBrush != null) {
                _cachedBrush.Dispose();
            }
        }

        /// <summary>
        /// Stores the size first so the parameterless overload uses it.
        /// </summary>
        public unsafe NativeXBrush* CreateNativeBrush(System.Drawing.SizeF size) {
            _size = size;
            return CreateNativeBrush();
        }

        [System.Xml.Serialization.XmlAttribute("BrushType")]
        public BrushType BrushType {
            get {
                return base.GetProperty<BrushType>("BrushType");
            }
            set {
                base.SetProperty("BrushType", value);
            }
        }

        /// <summary>
        /// Serialized only for solid brushes; for other types it returns null, so XmlSerializer
        /// writes no Color attribute.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Color")]
        public string ColorAsString {
            get {
                if (this.BrushType != BrushType.Solid) {
                    return null;
                }
                return ColorExtensions.ToColorString(Color);
            }
            set {
                Color = ColorExtensions.ToColor(value);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public IRenderable Renderable {
            get {
                IRenderable renderable = base.Parent as IRenderable;
                if (renderable != null) {
                    return renderable;
                }
                GalriTia.GrfX.ImageFX.ImageEffectBase imageEffect = base.Parent as GalriTia.GrfX.ImageFX.ImageEffectBase;
                if (imageEffect != null) {
                    return imageEffect.Renderable;
                }
                return null;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Brush Brush {
            get {
                // Copying the renderable's size here can go through the Size setter and rebuild a
                // gradient brush before the stored value is read.
                if (Renderable != null && !Renderable.IsDisposed) {
                    Size = Renderable.Rectangle.Size;
                }
                System.Drawing.Brush brush = base.GetProperty<System.Drawing.Brush>("Brush");
                if (IsBrushTypeLicensed) {
                    return brush;
                }
                // When gradients are unlicensed, each read disposes the previous fallback and
                // returns a new solid brush in the first stop's color.
                if (_cachedBrush != null) {
                    _cachedBrush.Dispose();
                }
                System.Drawing.SolidBrush fallbackBrush = new System.Drawing.SolidBrush(ColorExtensions.ToGDIColor(GradientStops[0].Color));
                _cachedBrush = fallbackBrush;
                return fallbackBrush;
            }
            set {
                base.SetProperty("Brush", value);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color Color {
            get {
                return base.GetProperty<System.Drawing.Color>("Color");
            }
            set {
                base.SetProperty("Color", value);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public System.Windows.Media.Color SystemWindowsMediaColor {
            get {
                // Reads the Brush getter twice, and each read can refresh Size or replace the
                // fallback brush.
                if (Brush is System.Drawing.SolidBrush) {
                    return ColorExtensions.ToWPFColor((Brush as System.Drawing.SolidBrush).Color);
                }
                // Uses the first stop in collection order, which is not necessarily the stop at
                // offset 0.
                if (GradientStops.Count > 0) {
                    return GradientStops[0].Color;
                }
                return System.Windows.Media.Colors.Black;
            }
            set {
                Color = ColorExtensions.ToGDIColor(value);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public System.Windows.Media.Brush SystemWindowsMediaBrush {
            get {
                System.Windows.Media.Brush brush = base.GetProperty<System.Windows.Media.Brush>("SystemWindowsMediaBrush");
                // When gradients are unlicensed, each read returns a new SolidColorBrush built
                // from SystemWindowsMediaColor.
                if (IsBrushTypeLicensed) {
                    return brush;
                }
                return new System.Windows.Media.SolidColorBrush(SystemWindowsMediaColor);
            }
            set {
                base.SetProperty("SystemWindowsMediaBrush", value);
            }
        }

        [System.Xml.Serialization.XmlArray("GradientStops")]
        public System.Collections.ObjectModel.ObservableCollection<XGradientStop> GradientStops {
            get {
                return base.GetProperty<System.Collections.ObjectModel.ObservableCollection<XGradientStop>>("GradientStops");
            }
            set {
                base.SetProperty("GradientStops", value);
            }
        }

        [System.Xml.Serialization.XmlAttribute("Angle")]
        public double Angle {
            get {
                return base.GetProperty<double>("Angle");
            }
            set {
                base.SetProperty("Angle", value);
            }
        }

        public unsafe NativeXBrush* NativeBrush {
            get {
                // Created once on first read and reused until ReleaseResources sets it back to
                // null.
                if (_nativeXBrush == null) {
                    _nativeXBrush = CreateNativeBrush();
                }
                return _nativeXBrush;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.SizeF Size {
            get {
                return _size;
            }
            private set {
                // Does nothing when the size is unchanged or when there is no renderable, so _size
                // keeps its old value in those cases.
                if (!_size.Equals(value) && Renderable != null) {
                    _size = value;
                    if (this.BrushType != BrushType.Solid) {
                        // Rebuilds the GDI+ gradient from the stored WPF form so its bounds match
                        // the new size, then asks the renderable to redraw.
                        if (Brush is System.Drawing.Drawing2D.LinearGradientBrush) {
                            SetBrush(SystemWindowsMediaBrush);
                            Renderable.Invalidate();
                        } else if (Brush is System.Drawing.Drawing2D.PathGradientBrush) {
                            SetBrush(SystemWindowsMediaBrush);
                            Renderable.Invalidate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resources are released only when disposing is true; base.Dispose sits in the finally
        /// block so it runs even if releasing throws.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                try {
                    ReleaseResources();
                } finally {
                    base.Dispose();
                }
            }
        }

        /// <summary>
        /// Suppresses finalization once the managed and native resources have been released.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
