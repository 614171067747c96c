/*
 * Event data raised when a layer is added to a profile editor. Handlers can cancel the addition or
 * set the insert mode and cursor.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace GalriTia.GrfX.Framework.UserControls
{
    public class LayerAddedToProfileEditorEventArgs : EventArgs
    {
        public Window CurrentWindow { get; private set; }
        public ProfileEditorControl ProfileEditorControl { get; private set; }

        public LayerAddedToProfileEditorMode LayerAddedToProfileEditorMode { get; set; }
        public Cursor InsertCursor { get; set; }

        public LayerAddedToProfileEditorEventArgs(ProfileEditorControl profileEditorControl)
        {
            ProfileEditorControl = profileEditorControl;
            // Resolved once here; WPF returns null when the control is not inside a window.
            CurrentWindow = Window.GetWindow(profileEditorControl);
        }

        public bool Cancel { get; set; }
    }
}
