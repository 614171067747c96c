/*
 * Builds, on first use, the list of input file extensions the loaded IO plug-ins can read. It
 * caches the list in a static array so that later reads skip plug-in loading.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GalriTia.Common.Base;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.PlugIns.IO;

namespace GalriTia.bulkWaterMark.Shell
{
    public static class InputReaderExtensionsHelper
    {
        private static string[] extensions;

        public static IEnumerable<string> Extensions
        {
            get
            {
                if (extensions != null)
                {
                    return extensions;
                }

                // Plug-ins are loaded from a PlugIns folder next to this assembly, so the
                // supported extensions depend on what is installed there.
                var pluginDirectory = Path.Combine(Path.GetDirectoryName(typeof(InputReaderExtensionsHelper).Assembly.Location), "PlugIns");
                Singleton<PlugInHelper>.Instance.LoadPlugInsFromPlugInFolder(pluginDirectory);
                // Each extension gets a leading dot and is lowercased, e.g. "PNG" becomes ".png",
                // to match a lowercased FileInfo.Extension.
                extensions = IOPlugInHelper.SupportedInputExtensions.Select(e => "." + e.ToLowerInvariant()).ToArray();
                return extensions;
            }
        }
    }
}
