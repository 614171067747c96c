/*
 * Adds a watermark context menu in Explorer for files whose extension an input plug-in supports.
 * It offers one entry that passes the selection to the bulkWaterMark executable, plus a submenu of
 * recent profiles that start the executable with the chosen profile. The static constructor sets
 * the app id, loads localization and fills the extension list once, before any menu instance runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.Common.Base;
using GalriTia.Common.Extensions;
using GalriTia.Common.Localization;
using GalriTia.Common.UI.Shell;
using SharpShell.Attributes;
using SharpShell.SharpContextMenu;

namespace GalriTia.bulkWaterMark.Shell
{
    [ComVisible(true)]
    [COMServerAssociation(AssociationType.AllFilesAndFolders)]
    [Guid("50480746-b657-33d8-81c6-70e457bf1dea")]
    public class WatermarkShellContextMenu : SharpContextMenu
    {
        private static readonly IEnumerable<string> SupportedExtensions;

        static WatermarkShellContextMenu()
        {
            Singleton<AppHelper>.Instance.AppId = "bulkWaterMark";

            var shellAssembly = typeof(WatermarkShellContextMenu).Assembly;
            Singleton<LocalizationHelper>.Instance.LoadAssembly(shellAssembly);
            // This triggers the plug-in load inside InputReaderExtensionsHelper, so its cost falls
            // on the first use of this type.
            SupportedExtensions = InputReaderExtensionsHelper.Extensions;
        }

        /// <summary>
        /// The menu shows if at least one selected path has a supported extension; case is ignored,
        /// so "photo.JPG" matches ".jpg". Folders usually have an empty extension and match
        /// nothing.
        /// </summary>
        protected override bool CanShowMenu()
        {
            foreach (var path in SelectedItemPaths)
            {
                var fi = new FileInfo(path);
                if (SupportedExtensions.Contains(fi.Extension.ToLowerInvariant()))
                {
                    return true;
                }
            }

            return false;
        }

        protected override ContextMenuStrip CreateMenu()
        {
            try
            {
                // Any error while building the menu is logged and yields null instead of reaching
                // Explorer.
                return InternalCreateMenu();
            }
            catch (Exception ex)
            {
                Singleton<Logger>.Instance.Error("Error while opening WatermarkShellContextMenu.", ex);
            }

            return null;
        }

        private ContextMenuStrip InternalCreateMenu()
        {
            var menu = new ContextMenuStrip();
            menu.Items.Add(new ToolStripSeparator());

            var mnuAddToBatchlist = new ToolStripMenuItem()
                                    {
                                        Text = Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkShell", Process.GetProcessesByName("bulkWaterMark").Any() ? "AddToBatchList" : "OpenAndAddToBatchList"),
                                        Image = Properties.Resources.Batchlist
                                    };
            // A null profile makes Watermark pass only the selected files, with no profile option.
            mnuAddToBatchlist.Click += (s, e) => Watermark(null);
            menu.Items.Add(mnuAddToBatchlist);

            var recentFiles = RecentFileHelper.GetRecentFiles().ToArray();
            // Without recent profiles the menu holds just the separator and the batch-list entry.
            if (!recentFiles.Any())
            {
                return menu;
            }


            var win10 = new Version(10, 0, 0, 0);
            // On Windows 10 or later, profile previews are shrunk to icon size; on older versions
            // they are shown at full size.
            var shrinkPreviewToIcon = Environment.OSVersion.Version >= win10;

            var mnuApplyProfile = new ToolStripMenuItem()
                                  {
                                      Text = Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkShell", "Watermark"),
                                      Image = Properties.Resources.Waterdrop
                                  };

            foreach (var recentFile in recentFiles)
            {
                var fi = new FileInfo(recentFile);
                // Recent profiles whose file no longer exists are skipped, so the submenu can end
                // up with fewer entries than the recent list.
                if (!fi.Exists)
                {
                    continue;
                }

                var item = new ToolStripMenuItem();
                var recentFileImage = WatermarkProfile.LoadPreviewImageFromFile(recentFile);
                if (recentFileImage != null && shrinkPreviewToIcon)
                {
                    recentFileImage = recentFileImage.Resize(16, 16, BitmapResizeMode.Stretch, InterpolationMode.HighQualityBicubic);
                }

                item.Image = recentFileImage;
                item.Text = Path.GetFileNameWithoutExtension(fi.Name);
                // Each click handler captures its own recentFile, so it launches with the profile
                // that was clicked.
                item.Click += (s, e) => Watermark(recentFile);
                mnuApplyProfile.DropDownItems.Add(item);
            }
            menu.Items.Add(mnuApplyProfile);

            return menu;
        }

        private void Watermark(string profileFilename)
        {
            var startInfo = new ProcessStartInfo();
            // The executable is expected in the same folder as this shell assembly.
            startInfo.FileName = Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), "bulkWaterMark.exe");

            // Each path is wrapped in double quotes so that paths containing spaces stay single
            // arguments, e.g. "C:\a b.jpg" "C:\c.png".
            string files = string.Join(" ", SelectedItemPaths.Select(p => string.Format("\"{0}\"", p)));

            // With profile C:\p.bwm this gives: --calledFromShellExtension -o "C:\p.bwm" followed
            // by the quoted files; without a profile only the files are passed.
            startInfo.Arguments = string.IsNullOrEmpty(profileFilename)
                ? string.Format("{0}",files)
                : string.Format("--calledFromShellExtension -o \"{0}\" {1}", profileFilename, files);

            var process = new Process { StartInfo = startInfo };
            process.Start();
        }
    }
}
