// Stand-in for Ookii.Dialogs.Wpf's VistaFolderBrowserDialog (package Ookii.Dialogs.Wpf): the members
// GalriTia.Common.UI calls, over the framework's own Windows Forms FolderBrowserDialog.
using System;
using System.Windows;
using System.Windows.Interop;
using WinForms = System.Windows.Forms;

namespace Ookii.Dialogs.Wpf
{
    public class VistaFolderBrowserDialog
    {
        public string Description { get; set; }

        /// <summary>
        /// The framework dialog has no title of its own to set; it always shows Description.
        /// </summary>
        public bool UseDescriptionForTitle { get; set; }

        public string SelectedPath { get; set; }

        public bool? ShowDialog(Window owner)
        {
            using (var dialog = new WinForms.FolderBrowserDialog { Description = Description, SelectedPath = SelectedPath ?? string.Empty })
            {
                WinForms.DialogResult result = owner == null
                    ? dialog.ShowDialog()
                    : dialog.ShowDialog(new OwnerWindow(new WindowInteropHelper(owner).Handle));
                if (result != WinForms.DialogResult.OK)
                    return false;
                SelectedPath = dialog.SelectedPath;
                return true;
            }
        }

        private class OwnerWindow : WinForms.IWin32Window
        {
            public OwnerWindow(IntPtr handle)
            {
                Handle = handle;
            }

            public IntPtr Handle { get; private set; }
        }
    }
}
