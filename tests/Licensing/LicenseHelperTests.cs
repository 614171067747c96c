using System.Linq;
using GalriTia.GrfX.Helpers;
using Xunit;

namespace GalriTia.Tests.Licensing
{
	/// <summary>
	/// LicenseHelper over the refusing native licensing stand-in: the program runs unlicensed.
	/// </summary>
	public class LicenseHelperTests
	{
		/// <summary>
		/// Feature ids 9-11 as bulkWaterMark's LicenseFeatures defines them.
		/// </summary>
		private class AppFeature : GrfXLicenseFeatures
		{
			public AppFeature(int value) : base(value)
			{
			}
		}

		[Fact]
		public void Unlicensed_NoLicenceAndEveryFeatureOff()
		{
			var helper = LicenseHelper.Instance;
			Assert.False(helper.IsLicenseValid);
			Assert.NotNull(helper.LicenseInfo);
			Assert.Equal(LicenseType.KeyInvalid, helper.LicenseInfo.LicenseType);
			var features = new[] { GrfXLicenseFeatures.Render, GrfXLicenseFeatures.Sdk, GrfXLicenseFeatures.ImageFX,
				GrfXLicenseFeatures.Gradients, GrfXLicenseFeatures.ProportionalLayersAndPlaceholders }
				.Concat(new[] { 9, 10, 11 }.Select(id => new AppFeature(id)));
			Assert.All(features, feature => Assert.False(helper.LicenseInfo.IsFeatureEnabled(feature)));
			Assert.NotEqual(LicenseType.KeyPermanent, helper.ValidateKey("ANY-KEY"));
		}

		[Fact]
		public void Unlicensed_ActivationAndTrialRefused_ReleaseReportsServerUnavailable()
		{
			var helper = LicenseHelper.Instance;
			LicenseInfo info;
			Assert.False(helper.ActivateKey("ANY-KEY", out info));
			Assert.Equal(LicenseType.ActivationServerUnavailable, info.LicenseType);
			Assert.False(info.IsFeatureEnabled(GrfXLicenseFeatures.Render));
			Assert.False(helper.ActivateTrial());
			Assert.Equal(LicenseType.KeyInvalid, helper.LicenseInfo.LicenseType);
			Assert.Equal(ReleaseResult.Error, helper.ReleaseKey());
			Assert.False(helper.IsLicenseValid);
		}
	}
}
