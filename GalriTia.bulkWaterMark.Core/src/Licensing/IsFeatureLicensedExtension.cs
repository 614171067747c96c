/*
 * A XAML markup extension that yields, as a boxed bool, whether the given license feature is
 * enabled. It asks the shared LicenseHelper each time the markup is evaluated.
 */
using System;
using System.Windows.Markup;
using GalriTia.Common.Base;
using GalriTia.GrfX.Helpers;

namespace GalriTia.bulkWaterMark.Core.Licensing
{
    public class IsFeatureLicensedExtension : MarkupExtension
    {
        private readonly GrfXLicenseFeatures _licenseFeature;

        public IsFeatureLicensedExtension(GrfXLicenseFeatures licenseFeature)
        {
            _licenseFeature = licenseFeature;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Singleton<LicenseHelper>.Instance.LicenseInfo.IsFeatureEnabled(_licenseFeature);
        }
    }
}
