using System.Diagnostics;

namespace GalriTia.Common.UI.Shell
{
    /// <summary>
    /// Opens a web address or a file with the program the shell associates with it.
    /// </summary>
    public static class Launcher
    {
        /// <summary>
        /// Quotes around the target, as in "\"http://...\"", are dropped first.
        /// </summary>
        public static void Start(string target)
        {
            Process.Start(new ProcessStartInfo(target.Trim('"')) { UseShellExecute = true });
        }
    }
}
