/*
 * Adds three app-specific license feature values to those of GrfXLicenseFeatures, each a static
 * instance built with the protected constructor.
 */
using GalriTia.GrfX.Helpers;

namespace GalriTia.bulkWaterMark.Core.Licensing
{
    public class LicenseFeatures : GrfXLicenseFeatures
    {
        protected LicenseFeatures(int value) : base(value)
        {
        }

        public static LicenseFeatures AdvancedPositionModes = new LicenseFeatures(9);
        public static LicenseFeatures LayerGroups = new LicenseFeatures(10);
        public static LicenseFeatures CommandLine = new LicenseFeatures(11);
    }
}
