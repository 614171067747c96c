/*
 * Declares one filter entry on a dialog type class: a localization id for its name, bare
 * extensions, and whether it applies to open, save or both (both by default). A class may carry
 * several.
 */
using System;

namespace GalriTia.Common.UI.FileDialog
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class FileDialogFilterAttribute : Attribute
    {
        public FileDialogFilterAttribute(string nameLocalizationId, params string[] filters)
        {
            this.NameLocalizationId = nameLocalizationId;
            this.Filters = filters;
            this.Usage = FileDialogFilterUsage.OpenSave;
        }

        public string NameLocalizationId { get; private set; }

        public string[] Filters { get; private set; }

        public FileDialogFilterUsage Usage { get; set; }
    }
}
