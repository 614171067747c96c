/*
 * Declares the two license switches: activateKey takes a key string and defaults to null, while
 * releaseKey is a flag.
 */
namespace GalriTia.bulkWaterMark.App.Helpers
{
    using Common.CommandLine.Attributes;

    public class LicenseCommandLineOptions
    {
        [Option("activateKey", DefaultValue = null, Required = false)]
        public string ActivateKey { get; set; }

        [Option("releaseKey", DefaultValue = false, Required = false)]
        public bool ReleaseKey { get; set; }
    }
}
