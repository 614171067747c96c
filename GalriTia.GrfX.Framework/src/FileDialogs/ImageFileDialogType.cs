/*
 * Builds the filter string for image open and save dialogs from the loaded input and output
 * plug-ins. GetFilters fetches every IInputOutputPlugIn once and passes the list to
 * GetFilterOfType, which turns either the reader plug-ins (Open) or the writer plug-ins (any other
 * mode) into "Name|*.ext;*.ext" pairs. In Open mode a combined entry with every reader extension
 * is put first. The result then goes through OnGetFilters, so subclasses can change the final
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GalriTia.Common.Localization;
using GalriTia.Common.UI.FileDialog;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;
using GalriTia.GrfX.Framework.IO.InputReaders;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.Framework.IO.OutputWriters;
using GalriTia.GrfX.Framework.IO;
using GalriTia.Common.PlugIn;
using GalriTia.Common.Base;

namespace GalriTia.GrfX.Framework.FileDialogs
{
    public class ImageFileDialogType : IFileDialogType
    {
        public virtual string OpenTitle
        {
            get
            {
                return LocalizationHelper.Instance.ResolveLocalization("GrfX",
                                                                       "ImageFileDialog.Open");
            }
        }

        public virtual string SaveTitle
        {
            get
            {
                return LocalizationHelper.Instance.ResolveLocalization("GrfX",
                                                                       "ImageFileDialog.Save");
            }
        }

        public String GetFilters(FileDialogMode mode)
        {
            var inputOutputPlugIns = PlugInHelper.Instance.GetPlugInsOfType<IInputOutputPlugIn>().ToList();

            string filters;
            // Stays null unless the mode is Open, so OnGetFilters gets null for save dialogs.
            string allFileExtensions = null;
            if (mode == FileDialogMode.Open)
            {
                var inputReaderFilter = GetFilterOfType<IInputReaderPlugIn, IInputReader>(inputOutputPlugIns);
                // Merges the extensions of all readers, drops duplicates and sorts them, so
                // readers with {png, jpg} and {jpg, bmp} give "*.bmp;*.jpg;*.png".
                allFileExtensions = string.Join(";",
                                                inputOutputPlugIns.OfType<IInputReaderPlugIn>().Select(i =>
                                                                                                       i.
                                                                                                           GetInstance
                                                                                                           <
                                                                                                               IInputReader
                                                                                                               >()).
                                                    SelectMany(i => i.FileExtensions).Distinct().OrderBy(e => e).Select(
                                                        e => "*." + e).ToArray());
                // The localized label and the combined pattern form the first pair, so the dialog
                // offers all readable formats at once ahead of the per-reader entries.
                filters = LocalizationHelper.Instance.ResolveLocalization("GrfX", "ImageFileDialog.AllImageFilesFilter") + "|" + allFileExtensions + "|" + inputReaderFilter;
            }
            else
            {
                filters = GetFilterOfType<IOutputWriterPlugIn, IOutputWriter>(inputOutputPlugIns);
            }
            return OnGetFilters(filters, allFileExtensions, mode);
        }

        /// <summary>
        /// Override point that gets the built filters plus the combined extension list (null
        /// outside Open mode). The base version returns the filters unchanged.
        /// </summary>
        protected virtual string OnGetFilters(string filters, string allFileExtensions, FileDialogMode mode)
        {
            return filters;
        }

        string GetFilterOfType<TInputOutputPlugIn, TInputOutput>(IEnumerable<IInputOutputPlugIn> inputOutputPlugIns)
            where TInputOutputPlugIn : class, IInputOutputPlugIn
            where TInputOutput : class, IInputOutput 
        {
            // Plug-ins whose instance reports no extensions are left out, because an entry with an
            // empty pattern would be useless in a dialog filter. The rest are sorted by display
            // name.
            var filterList = inputOutputPlugIns.OfType<TInputOutputPlugIn>().Where(p =>
            {
                var inputOutput = p.GetInstance<TInputOutput>();
                return inputOutput.FileExtensions.Any();
            }).OrderBy(p => p.DisplayName).Select(p =>
            {
                return p.DisplayName + "|" + string.Join(";", p.GetInstance<TInputOutput>().FileExtensions.Select(e => "*." + e));
            }).ToList();

            // Distinct removes entries that are identical in both name and patterns before the
            // pairs are joined with "|".
            return string.Join("|", filterList.Distinct().ToArray());
        }
    }
}
