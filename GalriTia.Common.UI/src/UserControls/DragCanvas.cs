using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace GalriTia.Common.UI.UserControls
{
    /// <summary>
    /// A canvas whose children the user drags with the mouse. A child is dragged through the Thumb
    /// it is or contains; the drag writes Canvas.Left (and Canvas.Top when AllowDragAlongYAxis),
    /// kept inside the canvas. Children with CanBeDragged false stay put.
    /// </summary>
    public class DragCanvas : Canvas
    {
        #region Dependency Properties

        public static readonly DependencyProperty CanBeDraggedProperty =
            DependencyProperty.RegisterAttached("CanBeDragged", typeof(bool), typeof(DragCanvas), new UIPropertyMetadata(true));

        public static readonly DependencyProperty AllowDragAlongYAxisProperty =
            DependencyProperty.Register("AllowDragAlongYAxis", typeof(bool), typeof(DragCanvas), new UIPropertyMetadata(true));

        public static bool GetCanBeDragged(UIElement element)
        {
            return (bool)element.GetValue(CanBeDraggedProperty);
        }

        public static void SetCanBeDragged(UIElement element, bool value)
        {
            element.SetValue(CanBeDraggedProperty, value);
        }

        public bool AllowDragAlongYAxis
        {
            get { return (bool)GetValue(AllowDragAlongYAxisProperty); }
            set { SetValue(AllowDragAlongYAxisProperty, value); }
        }

        #endregion

        #region Construction

        public DragCanvas()
        {
            AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(OnDragDelta));
        }

        #endregion

        #region Methods

        private void OnDragDelta(object sender, DragDeltaEventArgs e)
        {
            UIElement child = GetChild(e.OriginalSource as DependencyObject);
            if (child == null || !GetCanBeDragged(child))
                return;

            Size size = child.RenderSize;
            double left = Clamp(GetPosition(GetLeft(child)) + e.HorizontalChange, ActualWidth - size.Width);
            SetLeft(child, left);
            if (AllowDragAlongYAxis)
                SetTop(child, Clamp(GetPosition(GetTop(child)) + e.VerticalChange, ActualHeight - size.Height));
            e.Handled = true;
        }

        /// <summary>
        /// The child of this canvas that holds the element.
        /// </summary>
        private UIElement GetChild(DependencyObject element)
        {
            while (element != null)
            {
                DependencyObject parent = VisualTreeHelper.GetParent(element);
                if (parent == this)
                    return element as UIElement;
                element = parent;
            }
            return null;
        }

        private static double GetPosition(double value)
        {
            return double.IsNaN(value) ? 0 : value;
        }

        private static double Clamp(double value, double max)
        {
            return Math.Max(0, Math.Min(value, Math.Max(0, max)));
        }

        #endregion
    }
}
