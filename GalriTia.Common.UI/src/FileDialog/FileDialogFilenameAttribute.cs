/*
 * Marks a string property as a file path and names the dialog type class that FileDialogHelper
 * creates for it; at most one per property.
 */
using System;

namespace GalriTia.Common.UI.FileDialog
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class FileDialogFilenameAttribute : Attribute
    {
        public FileDialogFilenameAttribute(Type fileDialogType)
        {
            this.FileDialogType = fileDialogType;
        }

        public Type FileDialogType { get; private set; }
    }
}
