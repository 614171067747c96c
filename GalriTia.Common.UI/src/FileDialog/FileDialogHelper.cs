/*
 * Shows open, save and folder dialogs through the Ookii Vista dialog classes, and remembers the
 * last directory per dialog type and mode in an application registry key. One route starts from an
 * object and a property expression: the property's FileDialogFilenameAttribute names an
 * IFileDialogType class, and a FileDialogFilename wrapper carries the result back into the
 * property. Other routes take the dialog type directly and return paths through out parameters.
 * Each route restores the remembered path, sets title and filters, picks the filter index, shows
 * the dialog, and stores the directory only when the user confirmed.
 */
using Microsoft.Win32;
using GalriTia.Common.Base;
using Ookii.Dialogs.Wpf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using Win32 = Microsoft.Win32;

namespace GalriTia.Common.UI.FileDialog
{
    public class FileDialogHelper : Singleton<FileDialogHelper>
    {
        /// <summary>
        /// Keyed by the instance type only, so each type holds the last property looked up for it.
        /// </summary>
        private Dictionary<Type, FileDialogFilenamePropertyInfo> _fileDialogFilenamePropertyInfos;
        /// <summary>
        /// Opened writable in OnCreated. Its values are named "&lt;dialog type class
        /// name&gt;.&lt;Open|Save&gt;" or by a folder dialog id, and each holds a directory ending
        /// in a backslash.
        /// </summary>
        private RegistryKey _fileDialogRegistryKey;

        private class FileDialogFilenamePropertyInfo
        {
            public Type FileDialogType { get; set; }

            public PropertyInfo PropertyInfo { get; set; }
        }

        /// <summary>
        /// Creates the property cache and opens the registry key; every dialog method reads one or
        /// both, so this must run before any of them.
        /// </summary>
        protected override void OnCreated()
        {
            this._fileDialogFilenamePropertyInfos = new Dictionary<Type, FileDialogFilenamePropertyInfo>();
            this._fileDialogRegistryKey = Singleton<AppHelper>.Instance.GetAppRegistryKey("FileDialogs", true);
        }

        public FileDialogHelper()
        {
        }

        /// <summary>
        /// Flushes and closes the key when the helper is finalized; SaveFileDialogPath also flushes
        /// after each write, so remembered file dialog paths don't depend on this running.
        /// </summary>
        ~FileDialogHelper()
        {
            this._fileDialogRegistryKey.Flush();
            this._fileDialogRegistryKey.Close();
        }

        private bool IsWindowsVistaOrLater
        {
            // Vista is version 6.0 build 6000. On Vista or later the remembered path goes into
            // FileName, on older systems into InitialDirectory.
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= new Version(6, 0, 6000); }
        }

        public bool? ShowDialog<T>(T instance, Expression<Func<T, string>> property, FileDialogMode mode, Window owner = null)
        {
            Type type = instance.GetType();

            FileDialogFilenamePropertyInfo fileDialogFilenamePropertyInfo;
            MemberExpression memberExpression = property.Body as MemberExpression;
            // Looks the property up again when the type isn't cached, when the expression isn't a
            // member access (which only leads to the throw below), or when it names a different
            // property than the cached one; e.g. x => x.Input and then x => x.Output on the same
            // type replaces the cached entry.
            if (!this._fileDialogFilenamePropertyInfos.TryGetValue(type, out fileDialogFilenamePropertyInfo) || memberExpression == null || memberExpression.Member.Name != fileDialogFilenamePropertyInfo.PropertyInfo.Name)
            {
                if (memberExpression == null)
                {
                    throw new ArgumentException(string.Format("Expression '{0}' refers to a method, not a property.", property));
                }

                // A field access passes the null check above but makes this cast throw
                // InvalidCastException.
                PropertyInfo propertyInfo = (PropertyInfo)memberExpression.Member;
                object[] attributes = propertyInfo.GetCustomAttributes(true);
                // Matches the exact attribute type only; AllowMultiple is false, so
                // SingleOrDefault sees at most one match.
                FileDialogFilenameAttribute fileDialogFilenameAttribute = attributes.SingleOrDefault(a => a.GetType() == typeof(FileDialogFilenameAttribute)) as FileDialogFilenameAttribute;

                if (fileDialogFilenameAttribute == null)
                {
                    throw new InvalidOperationException(string.Format("Property '{0}' has not a FileDialogFilenameAttribute.", property));
                }

                fileDialogFilenamePropertyInfo = new FileDialogFilenamePropertyInfo { FileDialogType = fileDialogFilenameAttribute.FileDialogType, PropertyInfo = propertyInfo };

                this._fileDialogFilenamePropertyInfos[type] = fileDialogFilenamePropertyInfo;
            }

            // A new dialog type instance is made for each call, which needs a public parameterless
            // constructor; the as-cast gives null for a class not implementing IFileDialogType,
            // which is checked next.
            FileDialogFilename fileDialogFilename = new FileDialogFilename { FileDialogType = Activator.CreateInstance(fileDialogFilenamePropertyInfo.FileDialogType) as IFileDialogType, PropertyInfo = fileDialogFilenamePropertyInfo.PropertyInfo, Instance = instance};
            if (fileDialogFilename.FileDialogType == null)
            {
                throw new InvalidOperationException(string.Format("{0} does not implement IFileDialogType.", fileDialogFilenamePropertyInfo.FileDialogType.Name));
            }

            return this.ShowDialog(fileDialogFilename, mode, owner);
        }

        /// <summary>
        /// Open presets the current file name; Save starts empty and lets the dialog add an
        /// extension. On confirmation the chosen path is written back through the wrapper's
        /// FileName, which sets the wrapped property.
        /// </summary>
        public bool? ShowDialog(FileDialogFilename fileDialogFilename, FileDialogMode mode, Window owner = null, string selectedFilterExtension = null)
        {
            VistaFileDialog vistaFileDialog;

            if (mode == FileDialogMode.Open)
            {
                vistaFileDialog = new VistaOpenFileDialog { FileName = fileDialogFilename.FileName };
            }
            else
            {
                vistaFileDialog = new VistaSaveFileDialog { AddExtension = true };
            }

            // On Vista or later, a remembered path replaces the FileName preset above for Open
            // dialogs.
            this.GetFileDialogPath(fileDialogFilename.FileDialogType, vistaFileDialog);
            vistaFileDialog.Title = (mode == FileDialogMode.Open) ? fileDialogFilename.FileDialogType.OpenTitle : fileDialogFilename.FileDialogType.SaveTitle;
            vistaFileDialog.Filter = fileDialogFilename.FileDialogType.GetFilters(mode);
            // The 1-based index of the first filter listing selectedFilterExtension, or 1 when
            // none is given; see GetFilterIndexForExtension.
            vistaFileDialog.FilterIndex = this.GetFilterIndexForExtension(vistaFileDialog.Filter, selectedFilterExtension);
            bool? result = (owner == null) ? vistaFileDialog.ShowDialog() : vistaFileDialog.ShowDialog(owner);
            // Cancelling or closing leaves the wrapped property and the registry untouched.
            if (result == true)
            {
                fileDialogFilename.FileName = vistaFileDialog.FileName;
                this.SaveFileDialogPath(fileDialogFilename.FileDialogType, vistaFileDialog);
            }

            return result;
        }

        /// <summary>
        /// Single-file form: runs the private overload without multiselect and returns the first
        /// path, or null after a cancel.
        /// </summary>
        public bool ShowDialog(Type fileDialogType, FileDialogMode mode, out string fileName, Window owner = null, string selectedFilterExtension = null)
        {
            string[] filenames;
            bool result = this.ShowDialog(fileDialogType, mode, out filenames, false, owner, selectedFilterExtension);
            fileName = (filenames != null) ? filenames.FirstOrDefault() : null;

            return result;
        }

        public bool ShowDialog(Type fileDialogType, FileDialogMode mode, out string[] filenames, Window owner = null, string selectedFilterExtension = null)
        {
            return this.ShowDialog(fileDialogType, mode, out filenames, true, owner, selectedFilterExtension);
        }

        /// <summary>
        /// The new() constraint checks at compile time that Activator can create T in the private
        /// overload.
        /// </summary>
        public bool ShowDialog<T>(FileDialogMode mode, out string fileName, Window owner = null, string selectedFilterExtension = null)
            where T : IFileDialogType, new()
        {
            return this.ShowDialog(typeof(T), mode, out fileName, owner, selectedFilterExtension);
        }

        public bool ShowDialog<T>(FileDialogMode mode, out string[] filenames, Window owner = null, string selectedFilterExtension = null)
            where T : IFileDialogType, new()
        {
            return this.ShowDialog(typeof(T), mode, out filenames, owner, selectedFilterExtension);
        }

        /// <summary>
        /// Core of the type-based routes. Multiselect applies only to Open. For Save, the single
        /// returned path gets the chosen filter's first extension appended when it lacks one of
        /// that filter's extensions.
        /// </summary>
        private bool ShowDialog(Type fileDialogTypeType, FileDialogMode mode, out string[] filenames, bool multiSelect, Window owner = null, string selectedFilterExtension = null)
        {
            IFileDialogType fileDialogType = (IFileDialogType)Activator.CreateInstance(fileDialogTypeType);
            VistaFileDialog vistaFileDialog;

            if (mode == FileDialogMode.Open)
            {
                vistaFileDialog = new VistaOpenFileDialog { Multiselect = multiSelect };
            }
            else
            {
                vistaFileDialog = new VistaSaveFileDialog { AddExtension = true};
            }

            this.GetFileDialogPath(fileDialogType, vistaFileDialog);
            vistaFileDialog.Title = (mode == FileDialogMode.Open) ? fileDialogType.OpenTitle : fileDialogType.SaveTitle;
            vistaFileDialog.Filter = fileDialogType.GetFilters(mode);
            vistaFileDialog.FilterIndex = this.GetFilterIndexForExtension(vistaFileDialog.Filter, selectedFilterExtension);
            bool? result = (owner == null) ? vistaFileDialog.ShowDialog() : vistaFileDialog.ShowDialog(owner);
            // FileNames holds every selected path; after a cancel the out value is null.
            filenames = (result == true) ? vistaFileDialog.FileNames : null;
            if (mode == FileDialogMode.Save && filenames != null)
            {
                // Single() expects a save dialog to return exactly one name; the dialog's
                // FilterIndex is read after it closed.
                filenames[0] = this.AutoCompleteFilenameExtension(filenames.Single(), fileDialogType, vistaFileDialog.FilterIndex);
            }

            if (result == true)
            {
                this.SaveFileDialogPath(fileDialogType, vistaFileDialog);
            }

            return result.Value;
        }

        /// <summary>
        /// Remembers the chosen folder under dialogId; without a dialogId the dialog starts with no
        /// preset folder. Returns true only when a non-empty path was chosen.
        /// </summary>
        public bool ShowFolderDialog(out string path, string description, string dialogId = null, Window owner = null)
        {
            VistaFolderBrowserDialog vistaFolderBrowserDialog = new VistaFolderBrowserDialog
                                                                {
                                                                    Description = description,
                                                                    UseDescriptionForTitle = true
                                                                };

            if (!string.IsNullOrEmpty(dialogId))
            {
                vistaFolderBrowserDialog.SelectedPath = this._fileDialogRegistryKey.GetValue(dialogId, null) as string;
            }

            bool? result = vistaFolderBrowserDialog.ShowDialog(owner);

            if (result == true)
            {
                path = vistaFolderBrowserDialog.SelectedPath;
                // Stored with exactly one trailing backslash, e.g. both "C:\Data" and "C:\Data\"
                // become "C:\Data\".
                this._fileDialogRegistryKey.SetValue(dialogId, vistaFolderBrowserDialog.SelectedPath.TrimEnd('\\') + "\\");
            }
            else
            {
                path = null;
            }

            // Also false when the dialog reports success with an empty selection.
            return !string.IsNullOrEmpty(path);
        }

        /// <summary>
        /// Rebuilds the same filter string the dialog used and checks the name against the filter
        /// at filterIndex. E.g. "Images|*.jpg;*.png|Text|*.txt" with index 2: Skip(3) gives
        /// "*.txt", so "notes" becomes "notes.txt", "notes.TXT" stays, and "notes.md" becomes
        /// "notes.md.txt".
        /// </summary>
        private string AutoCompleteFilenameExtension(string filename, IFileDialogType fileDialogType, int filterIndex)
        {
            if (!string.IsNullOrEmpty(filename))
            {
                FileInfo fileInfo = new FileInfo(filename);
                string[] filters = fileDialogType.GetFilters(FileDialogMode.Save).Split('|');
                // After splitting on '|', the pattern of the 1-based filter k sits at position 2k
                // - 1, e.g. k = 1 gives position 1.
                string filter = filters.Skip((filterIndex) * 2 - 1).First();
                string[] extensions = filter.Split(';');
                string[] extensionsFixed = extensions.Select(f => f.Replace("*", string.Empty)).ToArray();
                // The extension check ignores case; a name with no extension always gets one.
                if (string.IsNullOrEmpty(fileInfo.Extension) || !extensionsFixed.Contains(fileInfo.Extension, StringComparer.OrdinalIgnoreCase))
                {
                    string firstExtension = extensionsFixed.First();

                    return filename + firstExtension;
                }
            }

            return filename;
        }

        /// <summary>
        /// Restores the path stored by SaveFileDialogPath under the same key; does nothing when
        /// none is stored.
        /// </summary>
        private void GetFileDialogPath(IFileDialogType fileDialogType, VistaFileDialog vistaFileDialog)
        {
            FileDialogMode mode = vistaFileDialog is VistaOpenFileDialog ? FileDialogMode.Open : FileDialogMode.Save;
            // E.g. a dialog type class named ImageFiles shown for saving uses the key
            // "ImageFiles.Save"; the mode comes from the dialog's class, so it matches the key
            // written on save.
            string key = fileDialogType.GetType().Name + "." + mode;
            string lastPath = this._fileDialogRegistryKey.GetValue(key, null) as string;
            if (string.IsNullOrEmpty(lastPath))
            {
                return;
            }

            if (this.IsWindowsVistaOrLater)
            {
                vistaFileDialog.FileName = lastPath;
            }
            else
            {
                vistaFileDialog.InitialDirectory = lastPath;
            }
        }

        /// <summary>
        /// Stores only an existing directory of the chosen file, with one trailing backslash, and
        /// flushes so the value reaches the registry right away.
        /// </summary>
        private void SaveFileDialogPath(IFileDialogType fileDialogType, VistaFileDialog vistaFileDialog)
        {
            string directory = Path.GetDirectoryName(vistaFileDialog.FileName);
            if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
            {
                return;
            }
            FileDialogMode mode = vistaFileDialog is VistaOpenFileDialog ? FileDialogMode.Open : FileDialogMode.Save;
            string key = fileDialogType.GetType().Name + "." + mode;
            this._fileDialogRegistryKey.SetValue(key, directory.TrimEnd('\\') + "\\");
            this._fileDialogRegistryKey.Flush();
        }

        /// <summary>
        /// Returns the 1-based position of the first filter with a pattern ending in the extension,
        /// ignoring case. The extension is given without its dot, since one is prefixed. E.g. "png"
        /// against "Images|*.jpg;*.png|All|*.*" gives 1. No extension gives 1; no match gives
        /// IndexOf's -1 plus 1, which is 0.
        /// </summary>
        private int GetFilterIndexForExtension(string filter, string extension)
        {
            if (string.IsNullOrEmpty(extension))
            {
                return 1;
            }
            string extensionSuffix = string.Format(".{0}", extension.ToLowerInvariant());
            string[] components = filter.Split('|');
            // Even index = descriptions
            // Odd index = filter strings
            List<string> filterPatterns = components.Where((x, i) => i % 2 != 0).Select(f => f.ToLowerInvariant()).ToList();
            string matchingFilterPattern = filterPatterns.FirstOrDefault(e => e.Split(';').Any(p => p.Trim().EndsWith(extensionSuffix, StringComparison.Ordinal)));
            int index = filterPatterns.IndexOf(matchingFilterPattern);

            return index + 1;
        }
    }
}
