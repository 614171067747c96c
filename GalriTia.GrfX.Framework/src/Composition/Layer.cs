using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using GalriTia.Common.Base;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.Composition.Interfaces;
using GalriTia.GrfX.Framework.Expressions;
using GalriTia.GrfX.Framework.Helpers;
using GalriTia.GrfX.Framework.Helpers.Extensions;
using GalriTia.GrfX.Framework.UserControls;
using GalriTia.GrfX.ImageFX;

namespace GalriTia.GrfX.Framework.Composition
{
    /// <summary>
    /// A layer of a profile: a renderable box that lies in a <see cref="LayerGroup"/> or in a
    /// <see cref="Placeholder"/> of another layer. Its size is given in pixels or in percent of the
    /// render context, or comes from its content (AutoSize). Properties marked with
    /// <see cref="LayerExpressionAttribute"/> hold expression text that is resolved when read.
    /// </summary>
    public abstract class Layer : ProfileEditorCompositionObject<Layer>, ILayer
    {
        #region instance fields

        /// <summary>
        /// The attributes of the public properties of each layer type, read once per type.
        /// </summary>
        private static readonly Dictionary<Type, List<PropertyAttributeInfo>> _propertyAttributes = new Dictionary<Type, List<PropertyAttributeInfo>>();

        private Guid _renderableId = Guid.NewGuid();
        private bool _resolveExpressions = true;
        private ImageAttributes _imageAttributes;
        private readonly Dictionary<string, LayerExpressionAttribute> _expressionProperties;

        #endregion

        protected Layer()
        {
            InitializeProperty("Rectangle", new RectangleF(0f, 0f, 100f, 100f));
            InitializeProperty("Angle", 0);
            InitializeProperty("IsSelected", false);
            InitializeProperty("IsVisible", true);
            InitializeProperty("Transparency", 255);
            InitializeProperty("ImageFX", new ObservableCollection<ImageEffectBase>());
            InitializeProperty("DisableReRender", false);
            InitializeProperty("DisableImageFX", false);
            InitializeProperty("AutoSize", false);
            InitializeProperty("WidthSizeMode", LayerSizeMode.Pixel);
            InitializeProperty("HeightSizeMode", LayerSizeMode.Pixel);
            InitializeProperty("LayerState", LayerState.Available);
            InitializeProperty("Placeholders", new ObservableCollectionExt<Placeholder>());
            foreach (PlaceholderDefinitionAttribute definition in GetType().GetCustomAttributes(typeof(PlaceholderDefinitionAttribute), true))
                Placeholders.Add(new Placeholder(definition.Id, definition.MinimumSize, definition.LayerTypes));

            Expressions = new Dictionary<string, string>();
            ExpressionExceptions = new Dictionary<string, ExpressionException>();
            _expressionProperties = GetPropertyAttributes(GetType())
                .Where(p => p.Attributes.OfType<LayerExpressionAttribute>().Any())
                .ToDictionary(p => p.PropertyName, p => p.Attributes.OfType<LayerExpressionAttribute>().First());
            foreach (var propertyName in _expressionProperties.Keys)
                Expressions[propertyName] = null;
        }

        #region ProfileEditorCompositionObject implementation

        [XmlIgnore]
        public override Profile Profile
        {
            get { return LayerGroup?.Profile; }
        }

        /// <summary>
        /// The actual box: sizes in percent are taken of the render context, an auto-sized layer has
        /// the size of its content, and a layer in a placeholder fills the placeholder.
        /// </summary>
        [XmlIgnore]
        public override RectangleF Rectangle
        {
            get { return OnGetRectangle(GetProperty<RectangleF>("Rectangle")); }
            set
            {
                // A size given by hand, as the editor's handles give it, ends the auto size.
                if (AutoSize && value.Size != Rectangle.Size)
                    AutoSize = false;
                var renderSize = GetRenderSizeForPercent();
                var width = WidthSizeMode == LayerSizeMode.Percent && renderSize.HasValue && renderSize.Value.Width > 0
                    ? value.Width * 100f / renderSize.Value.Width : value.Width;
                var height = HeightSizeMode == LayerSizeMode.Percent && renderSize.HasValue && renderSize.Value.Height > 0
                    ? value.Height * 100f / renderSize.Value.Height : value.Height;
                SetProperty("Rectangle", new RectangleF(value.X, value.Y, width, height));
                foreach (var placeholder in Placeholders)
                    UpdatePlaceholder(placeholder);
            }
        }

        /// <summary>
        /// The box as stored: the position in pixels, the size in the unit of the size modes.
        /// </summary>
        [XmlElement("Rectangle")]
        public RectangleF StoredRectangle
        {
            get { return GetProperty<RectangleF>("Rectangle"); }
            set { SetProperty("Rectangle", value); }
        }

        [XmlAttribute("Angle")]
        public override int Angle
        {
            get { return GetProperty<int>("Angle"); }
            set { SetProperty(value, "Angle"); }
        }

        [XmlIgnore]
        public override bool IsSelected
        {
            get { return GetProperty<bool>("IsSelected"); }
            set { SetProperty(value, PropertyObjectChangedNotificationLevel.NotifyPropertyChangedOnly, "IsSelected"); }
        }

        [XmlIgnore]
        public override IProfileEditorCompositionObjectInfo Info
        {
            get { return (IProfileEditorCompositionObjectInfo)PlugIn; }
        }

        public override void Invalidate()
        {
            OnInvalidate();
            foreach (var imageEffect in ImageFX)
                imageEffect.Invalidate();
            Profile?.ProfileEditorContext?.Invalidate();
        }

        #endregion

        #region IRenderable implementation

        [XmlIgnore]
        public Guid RenderableId
        {
            get { return _renderableId; }
        }

        /// <summary>
        /// Draws the layer at its actual size with the profile's rendering quality; any failure
        /// reaches the renderer as a <see cref="RenderableException"/>.
        /// </summary>
        public Bitmap Render()
        {
            try
            {
                var size = ActualSize;
                var bitmap = new Bitmap(Math.Max(1, size.Width.CastToIntAndCeil()), Math.Max(1, size.Height.CastToIntAndCeil()), PixelFormat.Format32bppArgb);
                try
                {
                    using (var graphics = Graphics.FromImage(bitmap))
                    {
                        var profile = Profile;
                        if (profile != null)
                            graphics.SmoothingMode = profile.ImageRenderingQuality;
                        OnPreRender(graphics);
                        OnRender(graphics);
                    }
                }
                catch
                {
                    bitmap.Dispose();
                    throw;
                }
                return bitmap;
            }
            catch (RenderableException)
            {
                throw;
            }
            catch (Exception exception)
            {
                throw new RenderableException(exception.Message, exception);
            }
        }

        [XmlAttribute("IsVisible")]
        public bool IsVisible
        {
            get { return GetProperty<bool>("IsVisible"); }
            set { SetProperty(value, "IsVisible"); }
        }

        /// <summary>
        /// 0 is fully transparent, 255 opaque.
        /// </summary>
        [XmlAttribute("Transparency")]
        public int Transparency
        {
            get { return GetProperty<int>("Transparency"); }
            set { SetProperty(value, "Transparency"); }
        }

        [XmlArray("ImageFX")]
        public ObservableCollection<ImageEffectBase> ImageFX
        {
            get { return GetProperty<ObservableCollection<ImageEffectBase>>("ImageFX"); }
            set { SetProperty(value, "ImageFX"); }
        }

        [XmlIgnore]
        public bool DisableReRender
        {
            get { return GetProperty<bool>("DisableReRender"); }
        }

        [XmlIgnore]
        public bool DisableImageFX
        {
            get { return GetProperty<bool>("DisableImageFX"); }
            set { SetProperty(value, PropertyObjectChangedNotificationLevel.None, "DisableImageFX"); }
        }

        [XmlIgnore]
        public IPlugIn PlugIn
        {
            get { return Singleton<PlugInHelper>.Instance.GetPlugInFromFactoryType(GetType()); }
        }

        [XmlIgnore]
        public IRenderableGroup RenderableGroup
        {
            get { return LayerGroup; }
        }

        [XmlIgnore]
        public bool TrimTransparentPixels
        {
            get { return OnGetTrimTransparentPixels(); }
        }

        #endregion

        #region properties

        [XmlIgnore]
        public LayerGroup LayerGroup
        {
            get { return Parent as LayerGroup ?? ParentPlaceholder?.ParentLayer?.LayerGroup; }
        }

        [XmlIgnore]
        public bool IsInPlaceholder
        {
            get { return ParentPlaceholder != null; }
        }

        [XmlIgnore]
        public Placeholder ParentPlaceholder
        {
            get { return Parent as Placeholder; }
        }

        [XmlArray("Placeholders")]
        public ObservableCollectionExt<Placeholder> Placeholders
        {
            get { return GetProperty<ObservableCollectionExt<Placeholder>>("Placeholders"); }
            set { SetProperty(value, "Placeholders"); }
        }

        [XmlAttribute("WidthSizeMode")]
        public LayerSizeMode WidthSizeMode
        {
            get { return GetProperty<LayerSizeMode>("WidthSizeMode"); }
            set { SetProperty(value, "WidthSizeMode"); }
        }

        [XmlAttribute("HeightSizeMode")]
        public LayerSizeMode HeightSizeMode
        {
            get { return GetProperty<LayerSizeMode>("HeightSizeMode"); }
            set { SetProperty(value, "HeightSizeMode"); }
        }

        [XmlAttribute("AutoSize")]
        public bool AutoSize
        {
            get { return GetProperty<bool>("AutoSize"); }
            set { SetProperty(value, "AutoSize"); }
        }

        /// <summary>
        /// When false, expression properties give their raw text (saving, editing).
        /// </summary>
        [XmlIgnore]
        public bool ResolveExpressions
        {
            get { return _resolveExpressions; }
            set
            {
                if (_resolveExpressions == value)
                    return;
                _resolveExpressions = value;
                OnResolveExpressionsChanged();
            }
        }

        /// <summary>
        /// The raw text of each expression property, by property name.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, string> Expressions { get; private set; }

        /// <summary>
        /// The error of each expression property whose text did not resolve, by property name.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, ExpressionException> ExpressionExceptions { get; private set; }

        /// <summary>
        /// One instance for all drawing of this layer.
        /// </summary>
        [XmlIgnore]
        public ImageAttributes ImageAttributes
        {
            get { return _imageAttributes ?? (_imageAttributes = new ImageAttributes()); }
        }

        [XmlIgnore]
        public LayerState LayerState
        {
            get { return GetProperty<LayerState>("LayerState"); }
            set { SetProperty(value, PropertyObjectChangedNotificationLevel.NotifyPropertyChangedOnly, "LayerState"); }
        }

        #endregion

        #region methods

        /// <summary>
        /// Reading an expression property while expressions are resolved gives the resolved value.
        /// </summary>
        public override object GetProperty(string propertyName)
        {
            var value = base.GetProperty(propertyName);
            LayerExpressionAttribute expressionAttribute;
            if (_expressionProperties == null || !_expressionProperties.TryGetValue(propertyName, out expressionAttribute))
                return value;

            var text = value as string;
            Expressions[propertyName] = text;
            ExpressionExceptions.Remove(propertyName);
            var profile = Profile;
            if (!ResolveExpressions || string.IsNullOrEmpty(text) || profile == null)
                return value;

            try
            {
                var resolved = profile.ExpressionResolver.ResolveExpression(this, text, new List<ExpressionInfo>(), true);
                return Convert.ChangeType(resolved, expressionAttribute.Type);
            }
            catch (ExpressionException exception)
            {
                ExpressionExceptions[propertyName] = exception;
                return value;
            }
        }

        internal void UpdatePlaceholder(Placeholder placeholder)
        {
            OnUpdatePlaceholder(placeholder);
        }

        internal void LayerAddedToEditor(object sender, LayerAddedToProfileEditorEventArgs eventArgs)
        {
            OnLayerAddedToEditor(sender, eventArgs);
        }

        /// <summary>
        /// XmlSerializer adds the stored placeholders to those the constructor made from the type's
        /// definitions; each stored one takes over what was not stored from its definition.
        /// </summary>
        internal void UpdatePlaceholdersAfterLoad()
        {
            foreach (var original in Placeholders.Where(p => p.ContentTypes != null).ToList())
            {
                var loaded = Placeholders.LastOrDefault(p => p.ContentTypes == null && p.Id == original.Id);
                if (loaded == null)
                    continue;
                loaded.UpdateFromOriginalPlaceholder(original);
                Placeholders.Remove(original);
            }
        }

        protected abstract void OnRender(Graphics graphics);

        protected virtual void OnPreRender(Graphics graphics)
        {
        }

        protected virtual SizeF? OnGetAutoSize()
        {
            return null;
        }

        /// <summary>
        /// The actual box for the stored one. With fixAspectRatio the box is the one set by the user
        /// (percent taken of the render context), not the size of the content.
        /// </summary>
        protected virtual RectangleF OnGetRectangle(RectangleF rectangle, bool fixAspectRatio = false)
        {
            var placeholder = ParentPlaceholder;
            if (placeholder != null && placeholder.ParentLayer != null)
            {
                placeholder.ParentLayer.UpdatePlaceholder(placeholder);
                var parentRectangle = placeholder.ParentLayer.Rectangle;
                return new RectangleF(parentRectangle.X + placeholder.Rectangle.X, parentRectangle.Y + placeholder.Rectangle.Y,
                    placeholder.Rectangle.Width, placeholder.Rectangle.Height);
            }

            var size = rectangle.Size;
            var renderSize = GetRenderSizeForPercent();
            if (renderSize.HasValue)
            {
                if (WidthSizeMode == LayerSizeMode.Percent)
                    size.Width = rectangle.Width * renderSize.Value.Width / 100f;
                if (HeightSizeMode == LayerSizeMode.Percent)
                    size.Height = rectangle.Height * renderSize.Value.Height / 100f;
            }

            if (AutoSize && !fixAspectRatio)
            {
                var autoSize = OnGetAutoSize();
                if (autoSize.HasValue)
                    size = autoSize.Value;
            }

            return new RectangleF(rectangle.Location, size);
        }

        /// <summary>
        /// The render size, read only for a size in percent: the editor's render size measures the
        /// layers sized in pixels, so reading it for them would not end.
        /// </summary>
        private SizeF? GetRenderSizeForPercent()
        {
            return WidthSizeMode == LayerSizeMode.Percent || HeightSizeMode == LayerSizeMode.Percent ? RenderContext?.RenderSize : null;
        }

        protected virtual void OnUpdatePlaceholder(Placeholder placeholder)
        {
        }

        protected virtual void OnLayerAddedToEditor(object sender, LayerAddedToProfileEditorEventArgs eventArgs)
        {
        }

        protected virtual void OnInvalidate()
        {
        }

        protected virtual void OnResolveExpressionsChanged()
        {
        }

        protected virtual void OnAddedInPlaceholder()
        {
        }

        protected virtual bool OnGetTrimTransparentPixels()
        {
            return false;
        }

        protected override bool OnGetAllowTransformation()
        {
            return !IsInPlaceholder;
        }

        /// <summary>
        /// A new layer gets a name unique in its profile; one put into a placeholder adapts to it.
        /// </summary>
        protected override void OnAttachedToParent()
        {
            if (string.IsNullOrEmpty(Name))
            {
                var names = Profile != null ? Profile.Layers.Select(l => l.Name) : Enumerable.Empty<string>();
                SetProperty("Name", UniqueNameGenerator.GetUniqueName(PlugIn?.DisplayName ?? GetType().Name, names), PropertyObjectChangedNotificationLevel.None);
            }

            if (IsInPlaceholder)
                OnAddedInPlaceholder();
            OnNotifyPropertyChanged("IsInPlaceholder");
        }

        /// <summary>
        /// Acts on the property's [InvalidatesSize], [InvalidatesImageFX] and [EnablesAutoSize].
        /// </summary>
        protected override void OnPropertySet(string propertyName, object oldValue, object newValue)
        {
            base.OnPropertySet(propertyName, oldValue, newValue);

            var propertyInfo = GetPropertyAttributes(GetType()).FirstOrDefault(p => p.PropertyName == propertyName);
            if (propertyInfo == null)
                return;

            if (propertyInfo.Attributes.OfType<EnablesAutoSizeAttribute>().Any())
                AutoSize = true;
            if (propertyInfo.Attributes.OfType<InvalidatesSizeAttribute>().Any())
                Invalidate();
            else if (propertyInfo.Attributes.OfType<InvalidatesImageFXAttribute>().Any())
                foreach (var imageEffect in ImageFX)
                    imageEffect.Invalidate();
        }

        /// <summary>
        /// A clone is a renderable of its own. Clone hands the stored collections back new and empty,
        /// so the effects and placeholders are cloned into them here; the expression maps are its own.
        /// </summary>
        protected override void OnCloning(PropertyObject cloningObject)
        {
            base.OnCloning(cloningObject);
            var layer = (Layer)cloningObject;
            layer._renderableId = Guid.NewGuid();
            layer._imageAttributes = null;
            layer.Expressions = new Dictionary<string, string>(Expressions);
            layer.ExpressionExceptions = new Dictionary<string, ExpressionException>(ExpressionExceptions);
            foreach (var imageEffect in ImageFX)
                layer.ImageFX.Add((ImageEffectBase)imageEffect.Clone());
            foreach (var placeholder in Placeholders)
                layer.Placeholders.Add((Placeholder)placeholder.Clone());
        }

        private static List<PropertyAttributeInfo> GetPropertyAttributes(Type type)
        {
            lock (_propertyAttributes)
            {
                List<PropertyAttributeInfo> infos;
                if (!_propertyAttributes.TryGetValue(type, out infos))
                {
                    infos = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                        .Select(p => new PropertyAttributeInfo { PropertyName = p.Name, Attributes = p.GetCustomAttributes(true).ToList() })
                        .Where(p => p.Attributes.Count > 0)
                        .ToList();
                    _propertyAttributes.Add(type, infos);
                }
                return infos;
            }
        }

        #endregion
    }
}
