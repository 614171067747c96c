/*
 * Holds one colour-and-offset stop that belongs to an XBrush. Its two values are stored as
 * observable properties. Every property change makes the parent brush invalidate itself. Color is
 * serialized through a string attribute, and the stop converts to and from the WPF GradientStop.
 */
using System;
using System.Windows.Media;
using System.Xml.Serialization;

using GalriTia.Common.Base;

namespace GalriTia.GrfX.Framework.Composition
{

    [XmlType("GradientStop")]
    public class XGradientStop : PropertyObject
    {
        private XBrush _brush;

        /// <summary>
        /// Caches the parent as XBrush before the type check. A parent of any other type leaves
        /// _brush null and then throws.
        /// </summary>
        protected override void OnAttachedToParent()
        {
            XBrush parentBrush = Parent as XBrush;
            _brush = parentBrush;

            if (parentBrush == null)
                throw new ArgumentException("Parent must be of type XBrush.");
        }

        /// <summary>
        /// Until the stop is attached, _brush is null, so changes made before then trigger no brush
        /// invalidation.
        /// </summary>
        protected override void OnPropertySet(string propertyName, object oldValue, object newValue)
        {
            XBrush parentBrush = _brush;
            if (parentBrush != null)
                parentBrush.InvalidateBrush();

            // ColorAsBrush is derived from Color, so listeners are told it changed too.
            if (propertyName == "Color")
                OnNotifyPropertyChanged("ColorAsBrush");
        }

        public XGradientStop(Color color, double offset)
        {
            // Properties must be registered with InitializeProperty before Color and Offset are
            // set. If any step throws, the finally block disposes the half-built object.
            bool fullyConstructed = false;
            try
            {
                InitializeProperty<Color>("Color");
                InitializeProperty<double>("Offset");

                Color = color;
                Offset = offset;

                fullyConstructed = true;
            }
            finally
            {
                if (!fullyConstructed)
                    Dispose();
            }
        }

        public XGradientStop()
        {
            bool fullyConstructed = false;
            try
            {
                InitializeProperty<Color>("Color");
                InitializeProperty<double>("Offset");

                fullyConstructed = true;
            }
            finally
            {
                if (!fullyConstructed)
                    Dispose();
            }
        }

        /// <summary>
        /// Builds a new WPF GradientStop from the current values on each call, so later edits to
        /// this stop do not reach it.
        /// </summary>
        public GradientStop ToGradientStop()
        {
            return new GradientStop(Color, Offset);
        }

        /// <summary>
        /// Returns an unattached stop, which raises no brush invalidation until a parent XBrush is
        /// assigned.
        /// </summary>
        public static XGradientStop FromGradientStop(GradientStop gradientStop)
        {
            return new XGradientStop(gradientStop.Color, gradientStop.Offset);
        }

        [XmlIgnore]
        public Color Color
        {
            get { return GetProperty<Color>("Color"); }

            set { SetProperty("Color", value); }
        }

        [XmlIgnore]
        public SolidColorBrush ColorAsBrush
        {
            // Creates a new SolidColorBrush on every read.
            get { return new SolidColorBrush(Color); }
        }


        /// <summary>
        /// Carries Color in XML as a string, because the Color property itself is ignored by the
        /// serializer. The value is converted between the WPF and GDI colour types in each
        /// direction.
        /// </summary>
        [XmlAttribute("Color")]
        public String ColorAsString
        {
            get
            {
                return Color.ToGDIColor().ToColorString();
            }

            set
            {
                Color = value.ToColor().ToWPFColor();
            }
        }

        [XmlAttribute("Offset")]
        public double Offset
        {
            get { return GetProperty<double>("Offset"); }
            set { SetProperty("Offset", value); }
        }
    }
    
}
