using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using GalriTia.GrfX;
using Xunit;

namespace GalriTia.Tests.GrfX
{
	[Collection("LocalizationHelper")]
	public class GrfXLocalizationTests
	{
		[Fact]
		public void EmbeddedEnglishXml_ResolvesGrfXIds()
		{
			var helper = Singleton<LocalizationHelper>.Instance;
			Assert.True(helper.LoadAssembly(typeof(Renderer).Assembly));
			Assert.Equal("GrfX", helper.GetModuleNameForType(typeof(Renderer)));
			Assert.Equal("Drop shadow", helper.ResolveLocalization("GrfX", "ImageFX.DropShadow"));
			Assert.Equal("Inner glow", helper.ResolveLocalization("GrfX", "ImageFX.Glow.Mode.In"));
			Assert.Equal("The value must lie between 1 and 9.", helper.ResolveLocalization("GrfX", "Validation.ValueOutOfRange", 1, 9));
		}
	}
}
