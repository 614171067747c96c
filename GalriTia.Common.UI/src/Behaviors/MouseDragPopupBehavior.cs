/*
 * Lets the user drag a Popup with the left mouse button. Pressing records the start point and
 * captures the mouse on the popup's child, moving shifts the popup's offsets, and releasing ends
 * the drag and the capture.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;

namespace GalriTia.Common.UI.Behaviors
{
    public class MouseDragPopupBehavior : Behavior<Popup>
    {
        private bool _isLeftMouseButtonDown;
        /// <summary>
        /// The press point, kept for the whole drag; each move computes the new offset from this
        /// point rather than from the previous move.
        /// </summary>
        private Point _oldMousePosition;

        protected override void OnAttached()
        {
            AssociatedObject.MouseLeftButtonDown += (s, e) =>
                {
                    _isLeftMouseButtonDown = true;
                    _oldMousePosition = e.GetPosition(null);
                    // Capturing on the child keeps move and release events arriving while the
                    // pointer is outside the popup.
                    AssociatedObject.Child.CaptureMouse();
                };

            AssociatedObject.MouseMove += (s, e) =>
                {
                    if (_isLeftMouseButtonDown == false)
                    {
                        return;
                    }

                    Point mousePosition = e.GetPosition(null);
                    // Adding the current offsets to the pointer position keeps that position in a
                    // frame that does not move with the popup. Example: pressed at (100,50) with
                    // offsets (0,0), a move to (110,55) sets the offsets to (10,5).
                    var mouse = new Point(mousePosition.X + AssociatedObject.HorizontalOffset, mousePosition.Y + AssociatedObject.VerticalOffset);
                    AssociatedObject.HorizontalOffset = mouse.X - _oldMousePosition.X;
                    AssociatedObject.VerticalOffset = mouse.Y - _oldMousePosition.Y;
                };

            AssociatedObject.MouseLeftButtonUp += (s, e) =>
                {
                    _isLeftMouseButtonDown = false;
                    AssociatedObject.Child.ReleaseMouseCapture();
                };
        }
    }
}
