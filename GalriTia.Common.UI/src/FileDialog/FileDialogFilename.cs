/*
 * Wraps a string property of some object so a file dialog can read and write it: FileName reads
 * and writes Instance's property through reflection, and FileInfo is derived from that value.
 * Wrappers come from FileDialogHelper, which sets FileDialogType, PropertyInfo and Instance, or
 * from the implicit string conversion, which points them at a private holder object. ShowDialog
 * hands the wrapper to FileDialogHelper, which writes the chosen path back through FileName.
 */
using GalriTia.Common.Base;
using Ookii.Dialogs.Wpf;
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using Win32 = Microsoft.Win32;

namespace GalriTia.Common.UI.FileDialog
{
    public class FileDialogFilename : NotificationObject
    {
        private FileInfo _fileInfo;

        public string FileName
        {
            // Both accessors need PropertyInfo and Instance set, which happens in
            // FileDialogHelper or in the string conversion.
            get { return this.PropertyInfo.GetValue(this.Instance, null) as string; }
            set
            {
                this.PropertyInfo.SetValue(this.Instance, value, null);
                // Notifies bindings on this wrapper after the reflected write to the target
                // property.
                this.OnNotifyPropertyChanged("FileName");
            }
        }

        public FileInfo FileInfo
        {
            get
            {
                // Rebuilds the cache when none exists or when its Name differs from FileName
                // ignoring case; e.g. a cached Name "a.txt" is reused for FileName "A.TXT".
                if (this._fileInfo == null || this._fileInfo.Name.ToUpperInvariant() != this.FileName.ToUpperInvariant())
                {
                    this._fileInfo = new FileInfo(this.FileName);
                }

                return this._fileInfo;
            }
        }

        public IFileDialogType FileDialogType { get; internal set; }

        /// <summary>
        /// The object whose property PropertyInfo reads and writes.
        /// </summary>
        public object Instance { get; internal set; }

        internal PropertyInfo PropertyInfo { get; set; }

        /// <summary>
        /// Internal, so instances come from FileDialogHelper or the string conversion, both of
        /// which fill in the reflection targets.
        /// </summary>
        internal FileDialogFilename()
        {
        }

        public bool? ShowDialog(FileDialogMode mode, Window owner = null)
        {
            return Singleton<FileDialogHelper>.Instance.ShowDialog(this, mode, owner);
        }

        /// <summary>
        /// This conversion calls the FileName setter, which goes through PropertyInfo; PropertyInfo
        /// and Instance point at a private holder set just before.
        /// </summary>
        public static implicit operator FileDialogFilename(string fileName)
        {
            return new FileDialogFilename
            {
                Instance = new FileNameHolder(),
                PropertyInfo = typeof(FileNameHolder).GetProperty("Value"),
                FileName = fileName
            };
        }

        /// <summary>
        /// Gives a bare path a property to reflect on, so FileName works the same way as for a
        /// bound object.
        /// </summary>
        private class FileNameHolder
        {
            public string Value { get; set; }
        }
    }
}
