using System.Linq.Expressions;
using System.Xml.Serialization;
using GalriTia.Common.Localization;
using GalriTia.GrfX.Framework.Composition.Interfaces;
using System;
using System.Drawing;
using System.Linq;
using GalriTia.Common.Base;
using GalriTia.GrfX.Interfaces;

namespace GalriTia.GrfX.Framework.Composition
{
    /// <summary>
    /// Represents a composition object on a <see cref="Profile"/>
    /// </summary>
    public abstract class ProfileEditorCompositionObject<T> : ValidatablePropertyObject<T>, IProfileEditorCompositionObject where T : ValidatablePropertyObject<T>, IProfileEditorCompositionObject
    {
        private IRenderContext _renderContext;

        /// <summary>
        /// Gets the profile this composition object is located on.
        /// </summary>
        [XmlIgnore]
        public abstract Profile Profile { get; }

        /// <summary>
        /// Gets or sets whether this object is selected.
        /// </summary>
        [XmlIgnore]
        public abstract bool IsSelected { get; set; }

        /// <summary>
        /// Gets or sets the angle by which this object is rotated around its center.
        /// </summary>
        [XmlIgnore]
        public abstract int Angle { get; set; }

        /// <summary>
        /// Gets or sets the bounding rectangle for this composition object.
        /// </summary>
        /// <remarks>
        /// This property manages three components of a composition objects geometry:
        /// - The <i>position</i> of a top left corner.
        /// - The <i>size</i> specified by width and height.
        /// - The <i>rotation angle</i> in relation to the objects center.
        /// </remarks>
        [XmlIgnore]
        public abstract RectangleF Rectangle { get; set; }

        /// <summary>
        /// Gets an object that holds some additional information about this composition object.
        /// </summary>
        [XmlIgnore]
        public abstract IProfileEditorCompositionObjectInfo Info { get; }

        /// <summary>
        /// Invalidates the composition object to update the visual state.
        /// </summary>
        public abstract void Invalidate();

        /// <summary>
        /// Initializes a new instance of <see cref="ProfileEditorCompositionObject{T}"/>.
        /// </summary>
        protected ProfileEditorCompositionObject()
        {
            // Name starts as null, so a new object fails the required rule until a name is
            // assigned.
            InitializeProperty("Name", null);
            AddValidationRule<string>(c => c.Name, n => !string.IsNullOrEmpty(n), Singleton<LocalizationHelper>.Instance.ResolveLocalization("GrfX", "Validation.IsRequired"));
            // This rule runs on an empty name as well; the required rule above is the one that
            // reports a missing name.
            AddValidationRule<string>(c => c.Name, n => !n.Contains('.'), Singleton<LocalizationHelper>.Instance.ResolveLocalization("GrfX", "Validation.CompositionObject.NameContainsInvalidCharacters"));
            // The object itself is skipped so its own current name does not count as a duplicate;
            // the comparison is exact and case-sensitive.
            AddValidationRule<string>(c => c.Name, (t, n) =>
            {
                // Without a profile there is nothing to compare against, so the name counts as
                // unique until the object is placed on one.
                if (t.Profile != null)
                    return t.Profile.CompositionObjects.All(c => c == t || c.Name != n);

                return true;
            }, s => Singleton<LocalizationHelper>.Instance.ResolveLocalization("GrfX", "Validation.CompositionObject.NameMustBeUnique"));
        }

        /// <summary>
        /// Gets or sets the name of this composition obect.
        /// </summary>
        [XmlAttribute("Name")]
        public string Name
        {
            get { return GetProperty<string>("Name"); }
            set { SetProperty(value, "Name"); }
        }

        /// <summary>
        /// Gets or sets the position of the top left corner of the bounding rectangle.
        /// </summary>
        [XmlIgnore]
        public PointF Position
        {
            get
            {
                //find top left corner
                var points = this.GetSelectorPoints().ToList();
                // With a rotation the selector points' minimum lies left of or above
                // Rectangle.Location, so this is not the same as Rectangle.Location.
                return new PointF(points.Min(p => p.X), points.Min(p => p.Y));
            }
            set
            {
                // Position is the top-left of the rotated selector points, which can differ from
                // Rectangle.Location; the offset between them is kept so the move preserves
                // rotation. Example: Location (10,10), Position (5,8), new value (20,20) gives
                // Location (25,22).
                var oldPos = Position;
                var oldRect = Rectangle;
                var topLeft = oldRect.Location;
                var offsetX = topLeft.X - oldPos.X;
                var offsetY = topLeft.Y - oldPos.Y;
                var newX = value.X + offsetX;
                var newY = value.Y + offsetY;
                Rectangle = new RectangleF(new PointF(newX, newY), oldRect.Size);
            }
        }

        /// <summary>
        /// Gets or sets the horizontal position of the top left corner of the bounding rectangle.
        /// </summary>
        [XmlAttribute("HorizontalPosition")]
        public int PositionX
        {
            // The cast truncates toward zero, so -2.7 becomes -2, not -3.
            get { return (int)Position.X; }
            // Going through Position keeps the offset handling for rotated objects; the int is
            // widened to float and the other axis is read back unchanged.
            set { Position = new PointF(value, Position.Y); }
        }

        /// <summary>
        /// Gets or sets the vertical position of the top left corner of the bounding rectangle.
        /// </summary>
        [XmlAttribute("VerticalPosition")]
        public int PositionY
        {
            get { return (int)Position.Y; }
            set { Position = new PointF(Position.X, value); }
        }

        /// <summary>
        /// Gets or sets the size of the bounding rectangle.
        /// </summary>
        [XmlIgnore]
        public SizeF Size
        {
            get { return Rectangle.Size; }
            // The location is left untouched, so resizing grows or shrinks from the top-left
            // corner rather than the center.
            set { Rectangle = new RectangleF(Rectangle.Location, value); }
        }

        /// <summary>
        /// Gets the visual width (with the sign) of the composition object (WYSIWYG).
        /// </summary>
        [XmlIgnore]
        public virtual float Width
        {
            // Width forwards to ActualWidth, which goes through OnGetWidth, so a derived
            // measurement there also changes Width.
            get { return ActualWidth; }
            set { ActualWidth = value; }
        }

        /// <summary>
        /// Gets the visual height (with the sign) of the composition object (WYSIWYG).
        /// </summary>
        [XmlIgnore]
        public virtual float Height
        {
            get { return ActualHeight; }
            set { ActualHeight = value; }
        }

        /// <summary>
        /// Gets or sets the actual width of the composition object.
        /// </summary>
        [XmlIgnore]
        public float ActualWidth
        {
            get { return OnGetWidth(); }
            set { OnSetWidth(value); }
        }

        /// <summary>
        /// Gets or sets the actual height of the composition object.
        /// </summary>
        [XmlIgnore]
        public float ActualHeight
        {
            get { return OnGetHeight(); }
            set { OnSetHeight(value); }
        }

        /// <summary>
        /// Gets the actual (unsigned) size of the composition object.
        /// </summary>
        [XmlIgnore]
        public SizeF ActualSize
        {
            // This calls the hooks directly, so it follows the same derived measurement as
            // ActualWidth and ActualHeight.
            get { return new SizeF(OnGetWidth(), OnGetHeight()); }
        }

        /// <summary>
        /// Gets the center of the profile editor composition object.
        /// </summary>
        [XmlIgnore]
        public PointF Center
        {
            get
            {
                var rect = Rectangle;
                // Uses the unrotated Rectangle, so it matches the center the Angle rotates around
                // and not the center of the rotated points.
                return new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
            }
        }

        /// <summary>
        /// Gets the rendering context for this composition object.
        /// </summary>
        [XmlIgnore]
        public IRenderContext RenderContext
        {
            // An explicitly set context wins; otherwise the profile's editor context is used, and
            // the result is null when neither exists.
            get { return _renderContext ?? Profile?.ProfileEditorContext; }
            set
            {
                // Reassigning the same context neither calls the hook nor raises the change
                // notification.
                if (_renderContext == value)
                    return;

                _renderContext = value;
                OnRenderContextChanged();
                // Rectangle is announced as changed because the hook or derived geometry may
                // depend on the context.
                OnNotifyPropertyChanged("Rectangle");
            }
        }

        /// <summary>
        /// Gets whether the object can be transformed.
        /// </summary>
        [XmlIgnore]
        public bool AllowTransformation
        {
            get { return OnGetAllowTransformation(); }
        }

        /// <summary>
        /// Gives code within the assembly a way to trigger the protected hook once the profile's
        /// references are set up.
        /// </summary>
        internal void ProfileReady()
        {
            OnProfileReady();
        }


        /// <summary>
        /// Returns the actual width of this composition object.
        /// </summary>
        protected virtual float OnGetWidth()
        {
            return Rectangle.Width;
        }
        /// <summary>
        /// Sets the <see cref="ActualWidth"/>.
        /// </summary>
        /// <param name="width"></param>
        protected virtual void OnSetWidth(float width)
        {
            var rect = Rectangle;
            // Only the width changes, so location and height are kept.
            Rectangle = new RectangleF(rect.Location, new SizeF(width, rect.Height));
        }
        /// <summary>
        /// Returns the actual height of this composition object.
        /// </summary>
        protected virtual float OnGetHeight()
        {
            return Rectangle.Height;
        }
        /// <summary>
        /// Sets the <see cref="ActualHeight"/>.
        /// </summary>
        /// <param name="height"></param>
        protected virtual void OnSetHeight(float height)
        {
            var rect = Rectangle;
            // Only the height changes, so location and width are kept.
            Rectangle = new RectangleF(rect.Location, new SizeF(rect.Width, height));
        }

        /// <summary>
        /// Called when the <see cref="RenderContext"/> has changed.
        /// </summary>
        protected virtual void OnRenderContextChanged()
        {
            
        }

        /// <summary>
        /// Returns whether the object can be transformed.
        /// </summary>
        /// <returns></returns>
        protected virtual bool OnGetAllowTransformation()
        {
            return true;
        }

        /// <summary>
        /// Called when all referenced objects of a profile have been initialized.
        /// </summary>
        protected virtual void OnProfileReady()
        {
            
        }
    }
}
