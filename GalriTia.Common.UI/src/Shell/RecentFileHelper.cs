using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using GalriTia.Common.Base;
using Microsoft.Win32;

namespace GalriTia.Common.UI.Shell
{
    /// <summary>
    /// The list of recently used files, newest first, kept in the app's registry key so the
    /// application and its shell extension share it.
    /// </summary>
    public static class RecentFileHelper
    {
        #region Fields

        private const string RecentFilesValueName = "RecentFiles";
        private const int MaxRecentFiles = 10;
        private const uint SHARD_PATHW = 0x00000003;

        #endregion

        #region Methods

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern void SHAddToRecentDocs(uint flags, string path);

        /// <summary>
        /// Moves the file to the top of the list. With addToShellRecentDocuments the file is
        /// also added to the shell's recent documents (and so to the jump list).
        /// </summary>
        public static void AddRecentFile(string path, bool addToShellRecentDocuments = true)
        {
            List<string> recentFiles = GetRecentFiles().Where(f => !string.Equals(f, path, StringComparison.OrdinalIgnoreCase)).ToList();
            recentFiles.Insert(0, path);
            SaveRecentFiles(recentFiles.Take(MaxRecentFiles));

            if (addToShellRecentDocuments)
                SHAddToRecentDocs(SHARD_PATHW, path);
        }

        public static void DeleteRecentFile(string path)
        {
            SaveRecentFiles(GetRecentFiles().Where(f => !string.Equals(f, path, StringComparison.OrdinalIgnoreCase)));
        }

        public static IEnumerable<string> GetRecentFiles()
        {
            using (RegistryKey key = Singleton<AppHelper>.Instance.GetAppRegistryKey(false))
                return (key.GetValue(RecentFilesValueName, null) as string[]) ?? new string[0];
        }

        private static void SaveRecentFiles(IEnumerable<string> recentFiles)
        {
            using (RegistryKey key = Singleton<AppHelper>.Instance.GetAppRegistryKey(true))
                key.SetValue(RecentFilesValueName, recentFiles.ToArray(), RegistryValueKind.MultiString);
        }

        #endregion
    }
}
