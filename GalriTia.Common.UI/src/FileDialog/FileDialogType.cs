/*
 * Base for dialog type classes. It turns the FileDialogFilterAttributes on the concrete class into
 * the filter string the file dialogs take, and holds localized open and save titles. The
 * constructor localizes the object, collects the attributes and resolves the localization module
 * once; filter names are resolved again on every GetFilters call. FileDialogHelper creates a fresh
 * instance for each dialog, so this work repeats every time a dialog is shown.
 */
using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalriTia.Common.UI.FileDialog
{
    public abstract class FileDialogType : IFileDialogType
    {
        private class FileDialogFilter
        {
            private readonly string module;
            private readonly string nameLocalizationId;

            public FileDialogFilter(string module, FileDialogFilterAttribute attribute)
            {
                this.module = module;
                this.nameLocalizationId = attribute.NameLocalizationId;
                this.Filters = attribute.Filters;
                this.Usage = attribute.Usage;
            }

            public string Name
            {
                // Resolved on every read, so the name follows the current localization.
                get { return Singleton<LocalizationHelper>.Instance.ResolveLocalization(this.module, this.nameLocalizationId); }
            }

            public string[] Filters { get; private set; }

            public FileDialogFilterUsage Usage { get; private set; }
        }

        private readonly FileDialogFilter[] _filters;

        protected FileDialogType()
        {
            Singleton<LocalizationHelper>.Instance.LocalizeObject(this);

            // With inherit set to true, a subclass also gets the filters declared on its base
            // classes.
            List<FileDialogFilterAttribute> attributes = this.GetType()
                                                             .GetCustomAttributes(typeof(FileDialogFilterAttribute), true)
                                                             .Cast<FileDialogFilterAttribute>()
                                                             .ToList();
            // A class without any filter attribute fails here, at construction.
            if (attributes.Count < 1)
            {
                throw new ArgumentException("FileDialogType needs to be specified by at least one FileDialogFilterAttribute.");
            }

            string module = Singleton<LocalizationHelper>.Instance.GetModuleNameForType(this.GetType());
            this._filters = attributes.Select(a => new FileDialogFilter(module, a)).ToArray();
        }

        [LocalizedProperty]
        public string OpenTitle { get; protected set; }

        [LocalizedProperty]
        public string SaveTitle { get; protected set; }

        /// <summary>
        /// Keeps the filters for the mode plus the OpenSave ones and joins them as name|patterns
        /// pairs, with extensions sorted and lowercased. E.g. ("Images", "PNG", "jpg") for both and
        /// ("Text", "txt") for save only give "Images|*.jpg;*.png" for Open and
        /// "Images|*.jpg;*.png|Text|*.txt" for Save.
        /// </summary>
        public string GetFilters(FileDialogMode mode)
        {
            FileDialogFilterUsage usage = mode == FileDialogMode.Open ? FileDialogFilterUsage.OpenOnly : FileDialogFilterUsage.SaveOnly;

            return this._filters.Where(f => f.Usage == FileDialogFilterUsage.OpenSave || f.Usage == usage)
                                .Select(f => f.Name + "|" + string.Join(";", f.Filters.OrderBy(fe => fe).Select(fe => string.Format("*.{0}", fe.ToLowerInvariant())).ToArray()))
                                .Aggregate((a, b) => a + "|" + b);
        }
    }
}
