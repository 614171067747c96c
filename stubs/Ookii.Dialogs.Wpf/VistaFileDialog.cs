// Stand-in for Ookii.Dialogs.Wpf's VistaFileDialog, VistaOpenFileDialog and VistaSaveFileDialog
// (package Ookii.Dialogs.Wpf): the members GalriTia.Common.UI calls, over the framework's own
// Microsoft.Win32 file dialogs.
using System.Windows;

namespace Ookii.Dialogs.Wpf
{
    /// <summary>
    /// Common part of the open and save dialogs; every member forwards to the framework dialog.
    /// </summary>
    public abstract class VistaFileDialog
    {
        private readonly Microsoft.Win32.FileDialog _dialog;

        protected VistaFileDialog(Microsoft.Win32.FileDialog dialog)
        {
            _dialog = dialog;
        }

        internal Microsoft.Win32.FileDialog Dialog { get { return _dialog; } }

        public string FileName { get { return _dialog.FileName; } set { _dialog.FileName = value; } }
        public string[] FileNames { get { return _dialog.FileNames; } }
        public string Filter { get { return _dialog.Filter; } set { _dialog.Filter = value; } }
        public int FilterIndex { get { return _dialog.FilterIndex; } set { _dialog.FilterIndex = value; } }
        public string Title { get { return _dialog.Title; } set { _dialog.Title = value; } }
        public string InitialDirectory { get { return _dialog.InitialDirectory; } set { _dialog.InitialDirectory = value; } }

        public bool? ShowDialog()
        {
            return _dialog.ShowDialog();
        }

        public bool? ShowDialog(Window owner)
        {
            return owner == null ? _dialog.ShowDialog() : _dialog.ShowDialog(owner);
        }
    }

    public class VistaOpenFileDialog : VistaFileDialog
    {
        public VistaOpenFileDialog()
            : base(new Microsoft.Win32.OpenFileDialog())
        {
        }

        public bool Multiselect
        {
            get { return ((Microsoft.Win32.OpenFileDialog)Dialog).Multiselect; }
            set { ((Microsoft.Win32.OpenFileDialog)Dialog).Multiselect = value; }
        }
    }

    public class VistaSaveFileDialog : VistaFileDialog
    {
        public VistaSaveFileDialog()
            : base(new Microsoft.Win32.SaveFileDialog())
        {
        }

        public bool AddExtension { get { return Dialog.AddExtension; } set { Dialog.AddExtension = value; } }
    }
}
