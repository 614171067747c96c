/*
 * Defines the base for image effects that the rendering engine reads as native blocks, plus two
 * attributes that configure those effects. A subclass creates its block in
 * OnCreateNativeImageEffect and fills it in OnUpdateNativeImageEffect; CreateNativeImageEffect
 * calls them in that order and then clears the pending invalidation mode. The constructor finds
 * the properties tagged with ImageEffectInvalidationAttribute once, and each later set of one of
 * them records its mode through OnPropertySet. Invalidate records Full or RenderOnly directly.
 * ImageEffectOrderAttribute on an effect class supplies Order, which is looked up once and cached.
 */
namespace GalriTia.GrfX.ImageFX
{
    using System;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Drawing;
    using System.Reflection;
    using System.Collections.Generic;
    using GalriTia.Common.Base;
    using GalriTia.GrfX.Framework.Composition;

    /// <summary>
    /// It has no AttributeUsage, so the defaults apply: any target, one per element, inherited by
    /// subclasses. That is how a derived effect picks up its base class's order.
    /// </summary>
    public class ImageEffectOrderAttribute : Attribute
    {
        private int _order;

        public ImageEffectOrderAttribute(int order)
        {
            _order = order;
        }

        public int Order
        {
            get
            {
                return _order;
            }
        }
    }

    /// <summary>
    /// Only the first matching attribute on a property is read, in the ImageEffectBase constructor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class ImageEffectInvalidationAttribute : Attribute
    {
        private ImageEffectInvalidationMode _invalidationMode;

        public ImageEffectInvalidationAttribute(ImageEffectInvalidationMode invalidationMode)
        {
            _invalidationMode = invalidationMode;
        }

        public ImageEffectInvalidationMode InvalidationMode
        {
            get
            {
                return _invalidationMode;
            }
            set
            {
                _invalidationMode = value;
            }
        }
    }

    [XmlType("ImageEffect")]
    public abstract class ImageEffectBase : PropertyObject
    {
        /// <summary>
        /// Set from the parent on attach; null until then.
        /// </summary>
        protected IRenderable _renderable;

        /// <summary>
        /// Pending work for the next native block: overwritten by each tagged property set and each
        /// Invalidate call, and reset to None by CreateNativeImageEffect.
        /// </summary>
        protected ImageEffectInvalidationMode _invalidationMode;

        /// <summary>
        /// Maps property names to the mode their changes request; filled once per instance in the
        /// constructor.
        /// </summary>
        private Dictionary<string, ImageEffectInvalidationMode> _invalidationSettings;

        private Guid _imageEffectId;

        /// <summary>
        /// Cached result of the attribute lookup in Order; null until Order is first read.
        /// </summary>
        private int? _order;

        /// <summary>
        /// Held in a plain field rather than through SetProperty, and it carries no invalidation
        /// attribute, so it never appears in the invalidation map.
        /// </summary>
        private RectangleF _ignoreRectangle;

        /// <summary>
        /// Subclasses allocate their native block here and return its pointer;
        /// CreateNativeImageEffect then fills it.
        /// </summary>
        protected abstract IntPtr OnCreateNativeImageEffect();

        // Convert a System.Drawing.Color to a string
        protected string SerializeColor(Color color)
        {
            return color.ToColorString();
        }

        // Convert a string to a System.Drawing.Color.
        protected Color DeserializeColor(string colorAsString)
        {
            return colorAsString.ToColor();
        }

        /// <summary>
        /// Writes the current parameters into the block just created; the base writes nothing.
        /// </summary>
        protected virtual void OnUpdateNativeImageEffect(IntPtr nativeImageEffectPtr)
        {
        }

        // The engine's way in: a new block with the current parameters written. The engine
        // renders from it and frees it, so every render starts as a Full one.
        internal IntPtr CreateNativeImageEffect()
        {
            IntPtr nativeImageEffectPtr = OnCreateNativeImageEffect();
            OnUpdateNativeImageEffect(nativeImageEffectPtr);
            // Cleared after the block is written, so only changes made after this call remain
            // pending.
            _invalidationMode = ImageEffectInvalidationMode.None;
            return nativeImageEffectPtr;
        }

        protected override void OnAttachedToParent()
        {
            // The cast throws InvalidCastException if the parent is not an IRenderable.
            _renderable = (IRenderable)this.Parent;
        }

        protected override void OnChildPropertyObjectChanged(object sender, PropertyObjectChangedEventArgs eventArgs)
        {
            base.OnChildPropertyObjectChanged(sender, eventArgs);
        }

        protected override void OnPropertySet(string propertyName, object oldValue, object newValue)
        {
            // Untagged properties, such as IsVisible, leave the pending mode as it is. A tagged
            // one replaces it, so a Full set followed by a RenderOnly set ends as RenderOnly.
            if (_invalidationSettings.ContainsKey(propertyName))
            {
                _invalidationMode = _invalidationSettings[propertyName];
            }
        }

        protected override void OnCloning(PropertyObject cloningObject)
        {
          
        }

        public ImageEffectBase()
        {
            try
            {            
                // A fresh id per instance; ImageEffectId is not serialized, so a deserialized
                // effect gets a new id here.
                _imageEffectId = Guid.NewGuid();
                InitializeProperty("IsVisible", true);

                //Find all the properties that has an ImageEffectInvalidationAttribute
                _invalidationSettings = new Dictionary<string, ImageEffectInvalidationMode>();
                // Add throws on a repeated name, which would land in the catch below.
                foreach (PropertyInfo propertyInfo in base.PropertyInfos)
                {
                    object[] customAttributes = propertyInfo.GetCustomAttributes(typeof(ImageEffectInvalidationAttribute), true);
                    if (customAttributes.Length > 0)
                    {
                        var attribute = customAttributes[0] as ImageEffectInvalidationAttribute;
                        if (attribute != null)
                        {
                            //Find property name and set it's invalidation property.
                            _invalidationSettings.Add(propertyInfo.Name, attribute.InvalidationMode);
                        }
                    }
                }
            }
            catch
            {
                // The half-built object never reaches the caller, so it is disposed here before
                // the exception is rethrown with its original stack.
                Dispose();
                throw;
            }
        }

        public void Invalidate(bool renderOnly)
        {
            ImageEffectInvalidationMode invalidateMode;
            // Each call overwrites the pending mode, so Invalidate(true) after Invalidate() lowers
            // Full to RenderOnly.
            if(renderOnly == false)
            {
                invalidateMode = ImageEffectInvalidationMode.Full;
            }
            else
            {
                invalidateMode = ImageEffectInvalidationMode.RenderOnly;
            }

            _invalidationMode = invalidateMode;
        }

        public void Invalidate()
        {
            Invalidate(false);
        }

        [XmlIgnore]
        public Guid ImageEffectId
        {
            get
            {
                return _imageEffectId;
            }
        }

        [XmlIgnore]
        public IRenderable Renderable
        {
            get
            {
                return _renderable;
            }
        }   

        [XmlAttribute("IsVisible")]
        public bool IsVisible
        {
            get
            {
                // Defaults to true, set in the constructor.
                return GetProperty<bool>("IsVisible");
            }
            set
            {
                SetProperty("IsVisible", value);
            }
        }

        [XmlIgnore]
        public RectangleF IgnoreRectangle
        {
            get
            {
                return _ignoreRectangle;
            }
            set
            {
                _ignoreRectangle = value;
            }
        }

        //The order is specified with the ImageEffectOrderAttribute on a selected ImageEffect class
        //The default value is specified in the ImageEffectBase class
        public virtual int Order
        {
            get
            {
                // The lookup runs only on the first read, and later reads return the cached value.
                // Inherited attributes count, so a subclass of an effect tagged
                // ImageEffectOrder(3) also reports 3 unless it carries its own attribute; an
                // effect with no attribute gets 0.
                if (!_order.HasValue)
                {
                    object[] customAttributes = this.GetType().GetCustomAttributes(typeof(ImageEffectOrderAttribute), true);
                    if (customAttributes.Length > 0)
                    {
                        var attribute = customAttributes[0] as ImageEffectOrderAttribute;
                        _order = (attribute != null) ? attribute.Order : 0;
                    }
                    else
                    {
                        _order = 0;
                    }
                }
                return _order.Value;
            }
        }
    }
}
