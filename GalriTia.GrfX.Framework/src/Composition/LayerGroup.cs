/*
 * A group of layers acts as one composition object in a profile. Its visibility, selection and
 * bounds are derived from its layers, and setting them pushes the value into each layer. Rectangle
 * is the bounding box of all rotated layer corners. Setting it shifts every layer by the position
 * change and grows or shrinks each by the same size change. Rotation cannot be set. Transformation
 * is refused while the group holds any BatchImageReplacementLayer, and a unique localized name is
 * assigned when the group is attached without one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using GalriTia.GrfX.Framework.Composition.Interfaces;
using GalriTia.GrfX.Framework.Helpers;
using System.Xml.Serialization;

namespace GalriTia.GrfX.Framework.Composition
{
    [XmlType("LayerGroup")]
    public class LayerGroup : ProfileEditorCompositionObject<LayerGroup>, IRenderableGroup
    {

        #region instance fields

        /// <summary>
        /// Static, so every group shares one display name and icon, both resolved once.
        /// </summary>
        private static readonly ProfileEditorCompositionObjectInfo _info = new ProfileEditorCompositionObjectInfo(
            Singleton<LocalizationHelper>.Instance.ResolveLocalization("GrfX", "LayerGroup"), "Resources/layers-group.png");

        #endregion

        #region properties

        /// <summary>
        /// IsVisibe will be set too all layers!
        /// </summary>
        [XmlAttribute("IsVisible")]
        public bool IsVisible
        {
            // An empty group reports visible; otherwise it is visible when at least one layer is.
            get { return Layers.Count == 0 || Layers.Any(l => l.IsVisible); }
            set
            {
                // The value goes to each layer, and then one change is raised for the group
                // itself.
                foreach (var layer in Layers)
                    layer.IsVisible = value;
                OnNotifyPropertyChanged("IsVisible");
            }
        }

        [XmlElement("Settings")]
        public LayerGroupSettings Settings
        {
            get { return GetProperty<LayerGroupSettings>("Settings"); }
            set { SetProperty("Settings", value); }
        }

        [XmlArray("Layers")]
        public ObservableCollectionExt<Layer> Layers
        {
            get { return GetProperty<ObservableCollectionExt<Layer>>("Layers"); }
            set { SetProperty("Layers", value); }
        }

        [XmlIgnore]
        public IEnumerable<Layer> FlattedLayers
        {
            get
            {
                var layers = new List<Layer>();
                foreach (var layer in Layers)
                {
                    // Filled placeholder contents come just before their owning layer. For
                    // example, layers [A holding T, B] flatten to [T, A, B].
                    layers.AddRange(layer.Placeholders.Where(p => p.ContentLayer != null).Select(p => p.ContentLayer));
                    layers.Add(layer);
                }
                return layers;
            }
        }

        [Obsolete]
        public override int Angle
        {
            get { return GetProperty<int>("Angle"); }
            // Any assignment throws, so Angle only ever reads the stored 0 set in the constructor.
            set { throw new NotImplementedException("Rotation support currently not fully implemented."); }
        }

        [XmlIgnore]
        public override RectangleF Rectangle
        {
            get { return GetRectangle(); }
            set { SetRectangle(value); }
        }

        [XmlIgnore]
        public override bool IsSelected
        {
            // Unlike IsVisible, an empty group reports not selected.
            get { return Layers.Any(l => l.IsSelected); }
            set
            {
                foreach (var layer in Layers)
                    layer.IsSelected = value;
                OnNotifyPropertyChanged("IsSelected");
            }
        }

        public bool HasBatchImageReplacementLayer
        {
            // Only visible replacement layers count here, while OnGetAllowTransformation looks at
            // all of them regardless of visibility.
            get { return Layers.OfType<BatchImageReplacementLayer>().Any(l => l.IsVisible); }
        }

        #endregion

        #region ProfileEditorCompositionObject implementation

        public LayerGroup()
        {
            InitializeProperty("Layers", new ObservableCollectionExt<Layer>());
            InitializeProperty<LayerGroupSettings>("Settings");
            InitializeProperty("SortIndex", -1);
            InitializeProperty("Angle",0);
        }

        public override Profile Profile
        {
            // Parent must be a Profile; the cast throws InvalidCastException for any other parent
            // type.
            get { return (Profile)Parent; }
        }

        public override IProfileEditorCompositionObjectInfo Info
        {
            get { return _info; }
        }

        public override void Invalidate()
        {
            // A group draws nothing itself, so invalidating just invalidates each layer.
            foreach (var layer in Layers)
                layer.Invalidate();
        }

        /// <summary>
        /// Text layers and layers already at the requested value are skipped. For the rest,
        /// DisableReRender is set without change notification, and DisableImageFX is switched along
        /// with it.
        /// </summary>
        internal void SetDisableReRender(bool value, bool updateFieldOnly = true) {
            foreach (var layer in this.Layers) {
                if (!(layer is TextLayer) && layer.DisableReRender != value) { // do not repaint the text layer. Switching off text layer giving us bad performance
                    // Images like background etc should have disabled Image FX too since there is cropping logic done
                    // but if we switch it off too fast... we took pretty bad performance hit
                    layer.SetProperty("DisableReRender", value, PropertyObjectChangedNotificationLevel.None);
                    layer.DisableImageFX = value;
                }
            }
        }

        protected override void OnAttachedToParent()
        {
            // A name is generated only when none is set, and it is made unique against the names
            // of every group in the profile. Setting it with no notification keeps attaching from
            // raising a change.
            if (string.IsNullOrEmpty(Name))
            {
                var name = UniqueNameGenerator.GetUniqueName(
                    Singleton<LocalizationHelper>.Instance.ResolveLocalization("GrfX", "LayerGroup"), Profile.LayerGroups.Select(g => g.Name));
                SetProperty("Name", name, PropertyObjectChangedNotificationLevel.None);
            }
        }

        protected override void OnCollectionChanged(string propertyName, System.Collections.Specialized.INotifyCollectionChanged collection,
            PropertyObjectChangedEventArgs eventArgs)
        {
            // Both properties depend on which layers the collection holds, so any collection
            // change re-raises them.
            OnNotifyPropertyChanged("IsVisible");
            OnNotifyPropertyChanged("AllowTransformation");
        }

        protected override void OnChildPropertyObjectChanged(object sender, PropertyObjectChangedEventArgs eventArgs)
        {
            base.OnChildPropertyObjectChanged(sender, eventArgs);
            // A layer's visibility feeds the group's IsVisible, so the group change is re-raised.
            if (eventArgs.Object is Layer && eventArgs.PropertyName == "IsVisible")
                OnNotifyPropertyChanged("IsVisible");
        }

        protected override bool OnGetAllowTransformation()
        {
            return !(Layers.OfType<BatchImageReplacementLayer>().Any());
        }

        #endregion

        #region private methods

        private RectangleF GetRectangle()
        {
            var layers = Layers;
            if (layers.Count == 0)
                return RectangleF.Empty;

            // float.MinValue marks a bound not yet set. The first real value replaces it, after
            // which the usual min/max comparisons apply.
            float minX = float.MinValue, minY = float.MinValue, maxX = float.MinValue, maxY = float.MinValue;
            foreach (var layer in layers)
            {
                // The bounds use the four corners after rotation, so a rotated layer widens the
                // group box. For example, corners spanning (0,0)-(10,10) and (5,-5)-(20,8) give
                // (0,-5,20,15).
                var points = layer.GetRotatedRectangle().ToList();
                float rectMinX = float.MinValue, rectMaxX = float.MinValue, rectMinY = float.MinValue, rectMaxY = float.MinValue;
                for (int i = 0; i < 4; i++) {
                    if (rectMinX == float.MinValue || points[i].X < rectMinX)
                        rectMinX = points[i].X;
                    if (rectMaxX == float.MinValue || points[i].X > rectMaxX)
                        rectMaxX = points[i].X;
                    if(rectMinY == float.MinValue || points[i].Y < rectMinY)
                        rectMinY = points[i].Y;
                    if(rectMaxY == float.MinValue || points[i].Y > rectMaxY)
                        rectMaxY = points[i].Y;
                }
                if (minX == float.MinValue || minX > rectMinX)
                    minX = rectMinX;
                if (minY == float.MinValue || minY > rectMinY)
                    minY = rectMinY;
                if (maxX < rectMaxX)
                    maxX = rectMaxX;
                if (maxY < rectMaxY)
                    maxY = rectMaxY;
            }
            return new RectangleF(minX, minY, maxX - minX, maxY - minY);
        }

        private void SetRectangle(RectangleF rectangle)
        {
            var oldRectangle = GetRectangle();
            if (rectangle.Equals(oldRectangle))
                return;

            // remove old dimension & add new dimension
            float posDiffX = oldRectangle.X - rectangle.X;
            float posDiffY = oldRectangle.Y - rectangle.Y;
            float widthDiff = oldRectangle.Width - rectangle.Width;
            float heightDiff = oldRectangle.Height - rectangle.Height;
            foreach (var layer in Layers)
            {
                var oldLayerRectangle = layer.Rectangle;
                // Each size is floored at 1. For example, width 10 with widthDiff 15 becomes 1
                // instead of -5.
                var newWidth = (layer.Rectangle.Width - widthDiff) > 1 ? layer.Rectangle.Width - widthDiff : 1;
                var newHeight = (layer.Rectangle.Height - heightDiff) > 1 ? layer.Rectangle.Height - heightDiff : 1;
                bool doesLayerMoveInX = false, doesLayerMoveInY = false;
                layer.Rectangle = new RectangleF(doesLayerMoveInX ? oldLayerRectangle.X : oldLayerRectangle.X - posDiffX,
                    doesLayerMoveInY ? oldLayerRectangle.Y : oldLayerRectangle.Y - posDiffY, newWidth, newHeight);
            }

            // Position, size and rectangle are all derived from the layers, so each is announced
            // after the layers move.
            OnNotifyPropertyChanged("PositionX");
            OnNotifyPropertyChanged("PositionY");
            OnNotifyPropertyChanged("Width");
            OnNotifyPropertyChanged("Height");
            OnNotifyPropertyChanged("Rectangle");
        }

        #endregion
    }
}
