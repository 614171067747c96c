/*
 * Selects all text in a TextBox each time it gets keyboard focus, or puts the caret at the start
 * when the box is empty; the focus handler is hooked while loaded and unhooked when unloaded.
 */
using System.Windows.Controls;

namespace GalriTia.Common.UI.Behaviors
{
    public class TextBoxSelectAllOnFocusBehavior : BehaviorBase<TextBox>
    {
        protected override void OnLoaded()
        {
            AssociatedObject.GotKeyboardFocus += OnGotKeyboardFocus;
        }

        protected override void OnUnloaded()
        {
            AssociatedObject.GotKeyboardFocus -= OnGotKeyboardFocus;
        }

        private void OnGotKeyboardFocus(object sender, System.EventArgs eventArgs)
        {
            if (AssociatedObject.Text.Length > 0)
            {
                AssociatedObject.SelectAll();
            }
            else
            {
                AssociatedObject.CaretIndex = 0;
            }
        }
    }
}
