/*
 * A slot on a layer that holds one content layer. The parent layer sets its Rectangle, which is
 * stored already inset by Margin. The slot counts as available once that inset area reaches the
 * minimum size, and ContentTypes limits which exact layer types it accepts. Changing the content
 * asks the parent to recompute the slot and invalidates the new content. Disposing the slot
 * disposes the content as well.
 */
using System;
using System.Drawing;
using System.Linq;
using GalriTia.Common.Base;
using System.Xml.Serialization;

namespace GalriTia.GrfX.Framework.Composition
{
    /// <summary>
    /// Placeholder for layers.
    /// </summary>
    public class Placeholder : PropertyObject
    {
        #region instance fields

        /// <summary>
        /// These private fields are not written by XmlSerializer; UpdateFromOriginalPlaceholder
        /// copies minimumSize and ContentTypes from another placeholder.
        /// </summary>
        private Size minimumSize;
        private RectangleF rectangle;
        #endregion

        #region properties

        [XmlElement("Margin")]
        public Thickness Margin
        {
            get { return GetProperty<Thickness>("Margin"); }
            set { SetProperty(value, "Margin"); }
        }

        #endregion

        #region public methods

        public Placeholder()
        {
            // The content starts empty, with a margin built from 5.
            InitializeProperty(() => ContentLayer, (Layer)null);
            InitializeProperty(() => Margin, new Thickness(5f));
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="id">id</param>
        /// <param name="minimumSize">minimum size in percent</param>
        /// <param name="contentTypes">content types</param>
        public Placeholder(string id, Size minimumSize, Type[] contentTypes)
            : this()
        {
            Id = id;
            this.minimumSize = minimumSize;
            ContentTypes = contentTypes;
            // A null list becomes empty, so SupportsContentType returns false instead of throwing.
            if (contentTypes == null)
                ContentTypes = new Type[0];
        }

        [XmlAttribute("Id")]
        public string Id { get; set; }

        [XmlIgnore]
        public Type[] ContentTypes { get; private set; }

        public bool IsAvailable
        {
            get
            {
                var rectangle = Rectangle;
                var size = rectangle.Size;
                // The check uses the stored rectangle, which is already inset by the margin.
                return size.Width >= minimumSize.Width && Rectangle.Size.Height >= minimumSize.Height;
            }
        }

        [XmlElement("ContentLayer")]
        public Layer ContentLayer
        {
            get { return GetProperty<Layer>("ContentLayer"); }
            set
            {
                // OnContentLayerChanged runs after every assignment, even when the same layer is
                // assigned again.
                SetProperty(value, "ContentLayer");
                OnContentLayerChanged();
            }
        }

        public Layer ParentLayer
        {
            get { return (Layer)Parent; }
        }

        [XmlIgnore]
        public RectangleF Rectangle
        {
            get { return rectangle; }
            set
            {
                // For example, value (0,0,200,30) with a margin of 5 on every side is stored as
                // (5,5,190,20). An unchanged result returns before the content is invalidated.
                var newRectangle = new RectangleF(value.X + Margin.Left,
                    value.Y + Margin.Top,
                    value.Width - (Margin.Left + Margin.Right),
                    value.Height - (Margin.Top + Margin.Bottom));
                if (rectangle == newRectangle)
                    return;
                rectangle = newRectangle;
                OnRectangleChanged();
            }
        }

        public bool SupportsContentType(Type type)
        {
            // Only exact type equality counts, so a subclass of an allowed type is rejected.
            return ContentTypes.Any(t => t == type);
        }

        internal void UpdateFromOriginalPlaceholder(Placeholder originalPlaceholder)
        {
            ContentTypes = originalPlaceholder.ContentTypes;
            minimumSize = originalPlaceholder.minimumSize;
        }

        protected override void OnDisposed()
        {
            var layer = ContentLayer;
            // The slot owns its content, so disposing the slot disposes the content unless it is
            // already disposed.
            if (layer != null && !layer.IsDisposed)
                layer.Dispose();
        }

        #endregion

        #region private methods

        private void OnContentLayerChanged()
        {
            // we have to update the sizes again
            if (ParentLayer == null)
                return;
            // The parent recomputes the slot rectangle first. OnRectangleChanged then invalidates
            // the new content even if that rectangle did not change, because the setter would have
            // returned early.
            ParentLayer.UpdatePlaceholder(this);
            OnRectangleChanged();
        }

        private void OnRectangleChanged()
        {
            var layer = ContentLayer;
            if (layer != null)
                layer.Invalidate();
        }

        #endregion
    }
}
