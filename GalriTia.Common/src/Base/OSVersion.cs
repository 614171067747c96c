/*
 * Reports whether the running OS major version is 6 or higher, read once.
 */
using System;

namespace GalriTia.Common.Base {
    public static class OSVersion {
        private static readonly Version ver = Environment.OSVersion.Version;

        public static bool IsVistaOrHigher { get { return 6 <= ver.Major; } }
    }
}
